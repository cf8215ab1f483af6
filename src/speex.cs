/*
 * Declares an empty Speex class whose only member is a constructor that does nothing.
 */
using UnityEngine;

public class Speex {
    public Speex() { }
}

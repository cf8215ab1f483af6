/*
 * Descriptive tips and feature text for a worm type, plus its Match entries.
 */
using UnityEngine;

public class WormtypeDetail{
    public string tips;
    public string features;
    public Match[] match;
}

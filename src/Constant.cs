/*
 * Holds two integer codes, BUG_WORM and SALE_WORM, as writable static fields.
 */
using UnityEngine;

public class Constant {
    public static int BUG_WORM = 1;
    public static int SALE_WORM = 2;
}

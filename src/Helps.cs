/*
 * Static timing and math helpers. They give millisecond clocks from the system and from Unity, a
 * wall clock cached once per frame and shifted by ConfigManager.delayTime, and planar distances.
 * Angle conversions normalise to [0, 2π) radians or [0, 360) degrees. DelayRun is a coroutine
 * body, so it only waits when started with StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public static class Helps {
  /// <summary>
  /// Cache for GetUnifiedTime: lastUpdateTime holds the Time.time of the frame whose stamp is
  /// stored in lastUpdateTimeStamp.
  /// </summary>
  static float lastUpdateTime = 0;
  static long lastUpdateTimeStamp = 0;
  public static long GetTimeStamp() {
    // Ticks are 100 ns each, so after the fixed offset is subtracted, dividing by 10000 gives UTC
    // milliseconds.
    return (long)((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000);
  }
  public static long GetTime() {
    return (long)(Time.unscaledTime * 1000);
  }
  public static long GetUnifiedTime() {
    // Time.time does not change within a frame, so every call in one frame returns the same value.
    // If the first call comes while Time.time is still 0, the cache already matches and the result
    // is 0 plus the delay.
    if (lastUpdateTime != Time.time) {
      lastUpdateTime = Time.time;
      lastUpdateTimeStamp = GetTimeStamp();
    }
    return lastUpdateTimeStamp + ConfigManager.delayTime;
  }

  public static void Print(System.Object obj) {
    MonoBehaviour.print(obj);
  }
  public static float Distance(double x1, double y1, double x2, double y2) {
    return (float)Math.Sqrt(Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2));
  }
  public static float Vector2DistanceSpeed(Vector2 vector2a, Vector2 vector2b) {
    // This is Manhattan distance, not Euclidean: (0,0) to (3,4) gives 7.
    return (Math.Abs(vector2a.x - vector2b.x) + Math.Abs(vector2a.y - vector2b.y));
  }

  public static float GetRadian(Vector2 target) {
    return GetAngleIn2PI((float)Math.Atan2(target.y, target.x));
  }

  public static float GetAngleIn2PI(float angle) {
    while (angle < 0) {
      angle += Mathf.PI * 2f;
    }
    while (angle >= Math.PI * 2) {
      angle -= Mathf.PI * 2f;
    }
    return angle;
  }
  public static float GetDegrees(Vector2 target) {
    float degree = Vector2.Angle(new Vector2(1f, 0), target);
    // Vector2.Angle is unsigned in [0, 180], so a negative y is mirrored: (0,-1) gives 270.
    if (target.y < 0) degree = 360 - degree;
    return degree;
  }

  public static float GetDeltaRadian(float currentRad, float targetRad) {
    // Mathf.DeltaAngle returns the shortest signed difference. Current 0.1 and target 6.2 give
    // about -0.18 rather than 6.1.
    return Mathf.DeltaAngle(currentRad * Mathf.Rad2Deg, targetRad * Mathf.Rad2Deg) * Mathf.Deg2Rad;
  }
  public static IEnumerator DelayRun(float seconds, Action callback) {
    yield return new WaitForSeconds(seconds);
    callback();
  }
}

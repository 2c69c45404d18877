using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the delivery's critical points (the shot, a catch, a run-out) with the ball's place and
/// time, for the replay camera.
/// </summary>
public static class ReplaySystem
{
    public enum ReplayType
    {
        Shot,
        Catch,
        RunOut
    }

    public struct CriticalPoint
    {
        public ReplayType type;
        public float time;
        public Vector3 ballPosition;
    }

    static bool _recording;
    static float _startTime;
    public static List<CriticalPoint> points = new List<CriticalPoint>();

    public static bool IsRecording()
    {
        return _recording;
    }

    public static void StartRecording()
    {
        _recording = true;
        _startTime = Time.time;
        points.Clear();
    }

    public static void RecordCriticalPoint(ReplayType type)
    {
        if (!_recording)
        {
            return;
        }
        points.Add(new CriticalPoint { type = type, time = Time.time - _startTime, ballPosition = GameMechanics.Instance.bowlingBallObj.transform.position });
    }

    public static void StopRecording()
    {
        _recording = false;
    }
}

/*
 * Wraps Google Play Games video capture as a singleton: it checks device capabilities, opens the
 * capture overlay, and reports whether a recording finished. A VideoRecordStateListener is
 * registered in Awake and keeps the last overlay state that Play Games reports. WasVideoRecorded
 * reads that state, and TaskEndScreen uses it for VideoShare tasks.
 */
using UnityEngine;
using GooglePlayGames;
using Privador;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Video;


public class VideoRecordManager : SingleTon<VideoRecordManager>
{
    /// <summary>
    /// Created along with the manager, but registered with Play Games only when Awake runs.
    /// </summary>
    VideoRecordStateListener _listener = new VideoRecordStateListener();
    // Use this for initialization
    void Awake()
    {
        _listener.InitListener();
    }

    public VideoCaptureOverlayState GetCurrentState()
    {
        return _listener.currentState;
    }

    public bool WasVideoRecorded()
    {
        // True only when the last reported state is Dismissed or Stopped; before any report the
        // field holds the enum's zero value.
        if(GetCurrentState() == VideoCaptureOverlayState.Dismissed ||
           GetCurrentState() == VideoCaptureOverlayState.Stopped)
        {
            return true;
        }
        return false;
    }

    public void CheckCapablities()
    {
        // Only logs whether camera, microphone, storage writing, file capture and SD quality are
        // all supported; nothing is stored or returned.
        PlayGamesPlatform.Instance.Video.GetCaptureCapabilities((ResponseStatus status, VideoCapabilities capabilities) => {
            bool success = CommonTypesUtil.StatusIsSuccess(status);
            if (success)
            {
                if (capabilities.IsCameraSupported &&
                    capabilities.IsMicSupported &&
                    capabilities.IsWriteStorageSupported &&
                    capabilities.SupportsCaptureMode(VideoCaptureMode.File) &&
                    capabilities.SupportsQualityLevel(VideoQualityLevel.SD))
                {
                    Debug.Log("All requested capabilities are present.");
                }
                else
                {
                    Debug.Log("Not all requested capabilities are present!");

                }
            }
            else
            {
                Debug.Log("Error: " + status.ToString());
            }
        });
    }

    public bool StartRecording()
    {
        bool isStartedRecording = false;
        // When capture is not supported, availability is never queried and false is returned.
        if (PlayGamesPlatform.Instance.Video.IsCaptureSupported())
        {
            PlayGamesPlatform.Instance.Video.IsCaptureAvailable(VideoCaptureMode.File, (ResponseStatus status, bool isAvailable) => {
                bool success = CommonTypesUtil.StatusIsSuccess(status);
                // The flag follows the status of the availability query, not whether the overlay
                // was opened.
                isStartedRecording = success;
                if (success)
                {
                    if (isAvailable)
                    {
                        PlayGamesPlatform.Instance.Video.ShowCaptureOverlay();
                    }
                    else
                    {
                        Debug.Log("Video capture is unavailable. Is the overlay already open?");
                    }
                }
                else
                {
                    Debug.Log("Error: " + status.ToString());
                }
            });
        }
        return isStartedRecording;
    }
}


public class VideoRecordStateListener : CaptureOverlayStateListener
{
    /// <summary>
    /// Overwritten on every overlay state change that Play Games reports.
    /// </summary>
    public VideoCaptureOverlayState currentState;
    public void InitListener()
    {
        PlayGamesPlatform.Instance.Video.RegisterCaptureOverlayStateChangedListener(this);
    }

    public void OnCaptureOverlayStateChanged(VideoCaptureOverlayState overlayState)
    {
        currentState = overlayState;
    }

    /// <summary>
    /// Reverses the registration made in InitListener.
    /// </summary>
    public void RemoveListener()
    {
        PlayGamesPlatform.Instance.Video.UnregisterCaptureOverlayStateChangedListener();
    }
}

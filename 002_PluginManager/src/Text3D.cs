/*
 * Shows one 3D message at a time, such as a wide or a six, by activating the matching child
 * object, and hides it after two seconds. While shown, Update keeps it ten units ahead of the
 * active camera and facing the same way. Other code reaches it through the static Instance.
 */
using Facebook.Unity;
using UnityEngine;

public class Text3D : MonoBehaviour
{
    public enum Text3DType
    {
        TXT_OUT = 0,
        TXT_NOTOUT,
        TXT_WIDE,
        TXT_FIRING,
        TXT_PUMPED,
        TXT_PUNISHED,
        TXT_MASSIVE,
        TXT_SIX,
        TXT_TONKED,
        TXT_GOFETCH,
        TXT_NONE,
        
    };

    /// <summary>
    /// Indexed by the enum's integer value, so the order of the array must follow Text3DType.
    /// </summary>
    public GameObject[] text3dObjects;

    private float timer;

    private bool bStart;

    private static Text3D _instance = null;

    public static Text3D Instance
    {
        get { return _instance; }
    }

    public void ShowRandomFourMessage()
    {
        // Range gives 0 to 99, so each of the two messages has an even chance.
        Show((UnityEngine.Random.Range(0, 100) % 2 == 0) ? Text3DType.TXT_FIRING : Text3DType.TXT_PUNISHED);
    }

    public void ShowRandomSix()
    {          
        switch (UnityEngine.Random.Range(0,4))
        {
            case 0:
                Show(Text3DType.TXT_PUMPED);
                break;
            case 1:
                Show(Text3DType.TXT_MASSIVE);
                break;
            case 2:
                Show(Text3DType.TXT_TONKED);
                break;
            case 3:
                Show(Text3DType.TXT_GOFETCH);
                break;
            default:
                break;
        }
    }

    public void Show(Text3DType type)
    {  
        if(type==Text3DType.TXT_NONE)
        {
            bStart = false;
        }
        else
        {
            bStart = true;
        }           
        // Resetting the timer gives a message shown again a fresh two seconds.
        timer = 0;
        for (int i = 0; i < text3dObjects.Length; i++)
        {
            // Only the object at the type's index stays active, so TXT_NONE hides every object
            // unless the array reaches index 10.
            text3dObjects[i].SetActive(i == (int)type);
        }
    }

    void Awake()
    {
        // The most recently awakened Text3D becomes Instance; it is null before any Awake.
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Show(Text3DType.TXT_NONE);
    }

    // Update is called once per frame
    void Update()
    {
        if (bStart)
        {
            timer += Time.deltaTime;
            if (timer > 2)
            {
                bStart = false;
                Show(Text3DType.TXT_NONE);
            }

            transform.localScale = new Vector3(20, 20, 20);
            transform.position = CameraManager.Instance.ActiveCamera.transform.position + CameraManager.Instance.ActiveCamera.transform.forward * 10;
            transform.forward = CameraManager.Instance.ActiveCamera.transform.forward;
        }
    }
}

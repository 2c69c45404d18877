using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The swipe controls' shot-type toggles: grounded or lofted, the choice going to GameMechanics.
/// </summary>
public class SwipeControlSetup : MonoBehaviour
{
    public Toggle grounded;
    public Toggle loft;

    void Awake()
    {
        grounded.onValueChanged.AddListener(on => { if (on) SetShotType(GameMechanics.ShotType.GROUNDED); });
        loft.onValueChanged.AddListener(on => { if (on) SetShotType(GameMechanics.ShotType.LOFT); });
    }

    public void SetShotType(GameMechanics.ShotType type)
    {
        GameMechanics.Instance.SelectedShotType = type;
        grounded.isOn = type == GameMechanics.ShotType.GROUNDED;
        loft.isOn = type == GameMechanics.ShotType.LOFT;
    }
}

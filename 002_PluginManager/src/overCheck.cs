/*
 * Holds an Overs value and a Text reference; no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.GameConsts.Enums;

public class overCheck : MonoBehaviour {

    public Overs Overs;
    public Text OversText;
}

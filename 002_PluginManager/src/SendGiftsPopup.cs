/*
 * Holds references to a popup's Close and Send buttons and adds no behaviour.
 */
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;

public class SendGiftsPopup : MonoBehaviour {

    public Button Close;
    public Button Send;
    
}

/*
 * Credits screen that only forwards Awake and Update to UIScreen.
 */
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;

public class CreditsUI : UIScreen
{
    public CreditsUI() { }

    public override void Awake()
    {
        base.Awake();
    }
    public override void Update()
    {
        base.Update();
    }

    
}

/*
 * Sets a control's interactable flag and does nothing when the control is null.
 */
using UnityEngine.UI;

namespace Privador.UI
{
    public static class UIUtil
    {
        public static void SetInteractability(Selectable selectable, bool interactable)
        {
            if (selectable != null)
            {
                selectable.interactable = interactable;
            }
        }
    }
}

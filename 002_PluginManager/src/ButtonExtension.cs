/*
 * Extends the UI Button so extra graphics follow its color tint: whenever the button is enabled or
 * changes state, the base handling runs first, then each listed graphic cross-fades to the color
 * for the current selection state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Improves the default UI Button, by making it possible to change the color of graphic elements on transitions
/// </summary>
public class ButtonExtension : Button {

	/// <summary>
	/// Graphics tinted alongside the target graphic; null entries are skipped.
	/// </summary>
	public Graphic[] buttonTransitionGraphicArray;


	#region Unity Methods

	protected override void OnEnable() {
		base.OnEnable();

		this.FadeOutGraphicElements();
	}

	protected override void DoStateTransition(SelectionState state, bool instant) {
		base.DoStateTransition(state, instant);

		this.FadeOutGraphicElements();
	}

	#endregion
	

	private void FadeOutGraphicElements() {

		for(int i = 0; i < this.buttonTransitionGraphicArray.Length; i++) {
			if(this.buttonTransitionGraphicArray[i] == null) {
				continue;
			}

			if(this.transition == Transition.ColorTint) {
				// An active but non-interactable button gets the disabled color; otherwise the
				// state's color fades in over fadeDuration, ignoring time scale and including
				// alpha.
				this.buttonTransitionGraphicArray[i].CrossFadeColor(this.IsActive() && (this.IsInteractable() == false)? this.colors.disabledColor : this.GetTargetColor(), this.colors.fadeDuration, true, true);
			}
		}
	}

	private Color GetTargetColor() {
		if(this.currentSelectionState == SelectionState.Normal) {
			return this.colors.normalColor;
		} else if(this.currentSelectionState == SelectionState.Highlighted) {
			return this.colors.highlightedColor;
		} else if(this.currentSelectionState == SelectionState.Pressed) {
			return this.colors.pressedColor;
		} else if(this.currentSelectionState == SelectionState.Disabled) {
			return this.colors.disabledColor;
		}

		// Reached for any state other than the four checked above.
		Debug.LogError("ButtonExtension - SelectionState not found, returning White color");
		return Color.white;
	}
}

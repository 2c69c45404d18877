/*
 * Draws the version stamp, prefixed with "v", near the screen's bottom-right corner.
 */
using UnityEngine;

namespace Privador
{
	public class InternalVersionStamp : MonoBehaviour
	{
		string versionStamp="13.0.0";

		void OnGUI(){
			// Recomputed on each GUI event, so the label follows screen resizes.
			GUI.Label (new Rect (Screen.width-200, Screen.height-35, 200, 80), "v"+versionStamp);
		}
	}
}

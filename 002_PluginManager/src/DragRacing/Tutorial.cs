/*
 * Guides a first race through tutorial steps by pausing play, showing a text popup and blinking
 * the button to press. Update flips blink at a fixed frame rhythm. OnGUI runs the step machine,
 * restores the button textures while play is RUNNING, forces the shift step once the player is in
 * game, and shows the popup only when there is text. Steps advance on the player's game state and
 * on touch input.
 */
using UnityEngine;
namespace DragRacing
{
	public class Tutorial:MonoBehaviour
	{
		private GameObject Accelerator;
		private GameObject shift_button;
		private GameObject Nitro_button;
		public GameObject popup;
		public Texture2D[] Accelerator_texture = new Texture2D[2];
		public Texture2D[] green_light_texture = new Texture2D[2];
		public Texture2D[] shift_texture = new Texture2D[2];
		public Texture2D[] Nitro_texture = new Texture2D[2];
		public TextMesh Display_text;
		public Tutorial.Tutorial_states Tstates;
		private string start_text;
		private string perfect_launch_text;
		private string shift_text;
		private string end_race_text;
		private string nitro_text;
		private float Timer;
		private bool blink;
		private bool nitro_only_once;

		private void Start()
		{
			// Buttons are found by scene name, so objects named Accelerator, Shift and NOS must
			// exist.
			this.Accelerator = GameObject.Find("Accelerator");
			this.shift_button = GameObject.Find("Shift");
			this.Nitro_button = GameObject.Find("NOS");
			// Only the touch and accelerometer input types set the start and shift texts.
			switch (IGameInfo.igameInfo._inputtype)
			{
				case IGameInfo.INPUTTYPE.TOUCH:
					this.start_text = "Press and hold the \n accelerator \n to start the race";
					this.shift_text = "Tap the shift button when indicator is green \n for a perfect shift.\n This will ensure maximum boost\n\n\n Tap to continue.";
					break;
				case IGameInfo.INPUTTYPE.ACCELEROMETER:
					this.start_text = "Shake the device when the \n lights are green \n to start the race";
					this.shift_text = "Shake the device when the indicator is green \n for a perfect shift.\n This will ensure maximum boost\n\n\n Tap to continue";
					break;
			}
			this.Tstates = Tutorial.Tutorial_states.START_RACE;
			this.nitro_text = "Tap the Nitro button to give your ride a speed boost. \n You can use it ONCE per race.";
			this.end_race_text = "Tutorial Complete";
		}

		private void Update()
		{
			// Timer grows by 0.1 per frame, so with delay 0.5 blink flips about every fifth frame,
			// whatever the frame time.
			if (!this.Timer_To_Display(0.5f))
				return;
			this.blink = !this.blink;
		}
		private void OnGUI()
		{
			// OnGUI can run several times per frame, so the step logic below can run more than
			// once in a frame.
			this.update();
			switch (IGameManager.igameManager._gamePlayState)
			{
				case IGameManager.GAMEPLAYSTATE.RUNNING:
					// While running, every button gets back its index-0 texture, undoing any
					// blink.
					this.reset();
					break;
				case IGameManager.GAMEPLAYSTATE.PAUSE:
					break;
			}
			// Once the player is in game, any step other than TUTORIAL_END is pushed to
			// SHIFT_GEAR, including START_RACE and PARFECT_LAUNCH.
			if (JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.ONGAME && this.Tstates != Tutorial.Tutorial_states.TUTORIAL_END)
				this.Tstates = Tutorial.Tutorial_states.SHIFT_GEAR;
			// Popup visibility follows the text, so clearing Display_text hides it.
			if (this.Display_text.text == string.Empty)
				this.popup.active = false;
			else
				this.popup.active = true;
		}
		private void reset()
		{
			this.Accelerator.GetComponent<Renderer>().material.mainTexture =  this.Accelerator_texture[0];
			this.shift_button.GetComponent<Renderer>().material.mainTexture =  this.shift_texture[0];
			this.Nitro_button.GetComponent<Renderer>().material.mainTexture =  this.Nitro_texture[0];
		}

		private void update()
		{
			switch (this.Tstates)
			{
				case Tutorial.Tutorial_states.START_RACE:
					// Reaching PRELAUNCH resumes play, clears the text and moves on. While the
					// player is idle, each pass queues idle_invoke 4 s ahead, and while paused the
					// accelerator blinks with the start text.
					if (JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.PRELAUNCH)
					{
						IGameManager.igameManager._gamePlayState = IGameManager.GAMEPLAYSTATE.RUNNING;
						this.Display_text.text = string.Empty;
						this.Tstates = Tutorial.Tutorial_states.PARFECT_LAUNCH;
					}
					if (JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.IDLE)
						this.Invoke("idle_invoke", 4f);
					if (IGameManager.igameManager._gamePlayState != IGameManager.GAMEPLAYSTATE.PAUSE)
						break;
					this.blink_object(this.Accelerator, this.start_text, this.Accelerator_texture[1], this.Accelerator_texture[0]);
					break;
				case Tutorial.Tutorial_states.PARFECT_LAUNCH:
					break;
				case Tutorial.Tutorial_states.SHIFT_GEAR:
					// Above speed 5 in game, the popup is resized for the longer shift text and
					// play pauses. A touch while paused resumes play, clears the text and ends the
					// tutorial.
					if (JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.ONGAME && JohnPlayer._BikeSpeed > 5.0)
					{
						this.blink_object(this.shift_button, this.shift_text, this.shift_texture[1], this.shift_texture[0]);
						this.popup.transform.localPosition = new Vector3(0.0052f, 0.08046f, this.popup.transform.localPosition.z);
						this.popup.transform.localScale = new Vector3(4.49f, 2.67f, 6.71f);
						IGameManager.igameManager._gamePlayState = IGameManager.GAMEPLAYSTATE.PAUSE;
					}
					if (IGameManager.igameManager._gamePlayState != IGameManager.GAMEPLAYSTATE.PAUSE || !IInputManager._Iinput._istouchdown)
						break;
					IGameManager.igameManager._gamePlayState = IGameManager.GAMEPLAYSTATE.RUNNING;
					this.Display_text.text = string.Empty;
					this.Tstates = Tutorial.Tutorial_states.TUTORIAL_END;
					break;
				case Tutorial.Tutorial_states.TUTORIAL_END:
					// At the win line the popup shrinks and shows the completion text; the text is
					// cleared once the game fades out or speed drops below 1.
					if (JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.WINLINE)
					{
						this.popup.transform.localPosition = new Vector3(0.0052f, 0.06802f, this.popup.transform.localPosition.z);
						this.popup.transform.localScale = new Vector3(2.51f, 2.67f, 4.088f);
						this.Display_text.text = this.end_race_text;
					}
					if (IGameManager.igameManager._gameState != IGameManager.GAMESTATES.FADEOUT && JohnPlayer._BikeSpeed >= 1.0)
						break;
					this.Display_text.text = string.Empty;
					break;
			}
		}

		/// <summary>
		/// Counts calls, not time: each call adds 0.1, and once delay is reached it resets and
		/// returns true.
		/// </summary>
		private bool Timer_To_Display(float delay)
		{
			this.Timer += 0.1f;
			if (this.Timer < delay)
				return false;
			this.Timer = 0.0f;
			return true;
		}

		/// <summary>
		/// The delayed pause applies only if the tutorial is still on its first step when the call
		/// lands.
		/// </summary>
		private void idle_invoke()
		{
			if (this.Tstates != Tutorial.Tutorial_states.START_RACE)
				return;
			IGameManager.igameManager._gamePlayState = IGameManager.GAMEPLAYSTATE.PAUSE;
		}

		/// <summary>
		/// Sets the popup text and shows tex1 when blink is true and tex2 otherwise; since it runs
		/// every pass, the texture follows blink.
		/// </summary>
		private void blink_object(GameObject blink_obj, string display_text, Texture2D tex1, Texture2D tex2)
		{
			this.Display_text.text = display_text;
			blink_obj.GetComponent<Renderer>().material.mainTexture =  !this.blink ? tex2 : tex1;
		}

		/// <summary>
		/// Leaves PARFECT_LAUNCH the same way START_RACE leaves on PRELAUNCH: it resumes play,
		/// clears the text and moves to SHIFT_GEAR.
		/// </summary>
		private void prelaunch_Invoke()
		{
			if (this.Tstates != Tutorial.Tutorial_states.PARFECT_LAUNCH)
				return;
			IGameManager.igameManager._gamePlayState = IGameManager.GAMEPLAYSTATE.RUNNING;
			this.Display_text.text = string.Empty;
			this.Tstates = Tutorial.Tutorial_states.SHIFT_GEAR;
		}

		public enum Tutorial_states
		{
			START_RACE,
			PARFECT_LAUNCH,
			SHIFT_GEAR,
			NITRO_USE,
			TUTORIAL_END,
		}
  }
}

/*
 * Shows up to three star sprites under a player and fades them in while the game is in play with
 * the bowler idle, and out otherwise. Start finds the children star0 to star2 and makes them
 * transparent. ApplyStarRating then chooses the lit stars and binds the player; Update does
 * nothing until a player is bound. After that, Update watches the idle state, runs a fade whose
 * timer reaches 1 in half a second at fadeSpeed 2, and keeps the stars at the player's ground
 * position.
 */
using UnityEngine;
using Privador.GameConsts.Enums;

public class PlayerRating : MonoBehaviour
{
    //Star textures.
    public Sprite star_on;
    public Sprite star_off;


    private SpriteRenderer[] starsList;
    private GameObject[] starsObj;

    private MyPlayer parentPlayer;
    private bool previousState;

    private float timer;
    private int fadeState; //0 -> Nth , 1 -> FadeIn , 2 -> FadeOut 
    private float fadeSpeed = 2.0f;

    void Start()
    {

        starsObj = new GameObject[3];
        starsList = new SpriteRenderer[starsObj.Length];

        for (int i = 0; i < starsList.Length; ++i)
        {
            string childName = "star" + i;
            starsObj[i] = GlobalHelper.FindChildGameObject(this.transform, childName);
            if (starsObj[i] != null)
            {
                starsList[i] = starsObj[i].GetComponent<SpriteRenderer>();
                Color color = starsList[i].color;
                color.a = 0;
                starsList[i].color = color;
            }
        }
    }

    public void ApplyStarRating(MyPlayer player, StarType starType)
    {
        // The StarType value is the index of the last lit star, e.g. 1 lights star0 and star1 and
        // dims star2; an index of 3 or more leaves the sprites unchanged, though the player is
        // still bound.
        int index = (int)starType;

        //##The  last star count cannot be -1. Else it will discard all the stars
        if (starsList.Length > index)
        {
            for (int i = 0; i < starsList.Length; i++)
            {
                if (i <= index)
                {
                    starsList[i].sprite = star_on;
                }
                else
                {
                    starsList[i].sprite = star_off;
                }
            }
        }

        parentPlayer = player;
    }

    private void FadeOut()
    {
        for (int i = 0; i < starsList.Length; i++)
        {
            Color color = starsList[i].color;
            // Mathf.Lerp clamps timer to 1, so overshoot on the final frame still lands on exactly
            // 0 alpha (1 in FadeIn).
            color.a = Mathf.Lerp(1, 0, timer);
            starsList[i].color = color;
        }

        // Going back to state 0 stops the timer; alpha stays where this frame left it.
        if (timer >= 1f)
        {
            fadeState = 0;
        }
    }

    private void FadeIn()
    {
        for (int i = 0; i < starsList.Length; i++)
        {
            Color color = starsList[i].color;
            color.a = Mathf.Lerp(0, 1, timer);
            starsList[i].color = color;
        }

        if (timer >= 1f)
        {
            fadeState = 0;
        }
    }

    void Update()
    {
		if (parentPlayer != null)
        {
			bool IsIdle = InGameManager.Instance.CurrentState == InGameManager.InGameStateType.IGS_GamePlay && PlayerManagement.Instance.currentBowler.CurrentPlayerAction == MyPlayer.PlayerAction.PA_BowlingIdle;
			// previousState starts false, so no fade runs until the first idle. Any change
			// restarts the timer at zero, even mid-fade, so a reversal makes alpha jump to the new
			// fade's start value.
			if (previousState != IsIdle)
            {
                timer = 0;
                fadeState = IsIdle ? 1 : 2;
                previousState = IsIdle;
            }

            switch (fadeState)
            {
                case 1:
                    {
                        timer += Time.deltaTime * fadeSpeed;
                        FadeIn();
                        break;
                    }

                case 2:
                    {
                        timer += Time.deltaTime * fadeSpeed;
                        FadeOut();
                        break;
                    }
            }

            //Update the position of the star
            Vector3 posOfStar = parentPlayer.GetVisualPosition();
            // Height is dropped so the stars sit on the ground plane beneath the player; the
            // result is applied as a local position.
            posOfStar.y = 0;
            transform.localPosition = posOfStar;
        }
    }
}

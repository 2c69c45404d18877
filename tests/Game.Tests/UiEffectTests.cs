/*
 * Checks small UI effect components one at a time on an engine test host. Each test builds its
 * component with Make, using an optional callback to wire in images, sliders or text before the
 * component starts. It then advances simulated time with Host.Step or Host.Run and reads back
 * alpha, colour, rotation, fill, position, activity or text. Host.Reset is used once to show that
 * state persists beyond the host, and touches are fed through Input.SetTouches.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class UiEffectTests : EngineTest
    {
        [Fact]
        public void AlphaBlinkerFadesImagesAndRestoresTheirAlphaWhenStopped()
        {
            AlphaBlinker blinker = Make<AlphaBlinker>("Blink", b =>
            {
                Image img = b.gameObject.AddComponent<Image>();
                img.sprite = new Sprite();
                img.color = new Color(1, 1, 1, 0.9f);
            });
            Image image = blinker.GetComponent<Image>();

            // The image starts at alpha 0.9. After 0.5 s of blinking with the arguments 0.2 and 1,
            // alpha lies between 0.6 and 0.75, and 0.3 s after stopping it is back at 0.9.
            blinker.Blink(true, 0.2f, 1f);
            Host.Run(0.5f);
            Assert.True(blinker.IsBlinking);
            Assert.InRange(image.color.a, 0.6f, 0.75f);

            blinker.Blink(false, 0.2f, 1f);
            Host.Run(0.3f);
            Assert.Equal(0.9f, image.color.a, 3);
        }

        [Fact]
        public void BlinkerTogglesUntilItsTimeThenStaysOff()
        {
            // Toggles every 0.25 s and stops after 1 s. The first 0.1 s step already shows it off,
            // 0.25 s later it is on, and after one more second it is off with no pending Invoke
            // calls left.
            Blinker blinker = Make<Blinker>("Notice", b => { b.timeToDisable = 1f; b.isBlinkRequired = true; b.blinkRate = 0.25f; });
            Host.Step(0.1f);
            Assert.False(blinker.gameObject.activeSelf);
            Host.Run(0.25f, 0.1f);
            Assert.True(blinker.gameObject.activeSelf);

            Host.Run(1f, 0.1f);
            Assert.False(blinker.gameObject.activeSelf);
            Assert.False(blinker.IsInvoking());
        }

        [Fact]
        public void BackgroundColourFadesToANewHalfTransparentColour()
        {
            // The white colour holds for the first 1.9 s; by 7.4 s in total it has faded to an
            // alpha of 0.5.
            BGColorChanger changer = Make<BGColorChanger>("BG", c => c.gameObject.AddComponent<Image>().color = Color.white);
            Image image = changer.GetComponent<Image>();
            Host.Run(1.9f, 0.1f);
            Assert.Equal(Color.white, image.color);

            Host.Run(5.5f, 0.1f);
            Assert.Equal(0.5f, image.color.a, 3);
        }

        [Fact]
        public void RotatorsTurnWithTimeAndTheSlider()
        {
            Rotate spinner = Make<Rotate>();
            RotateUI uiSpinner = Make<RotateUI>("UISpin", r => r.igNoreTimeScale = true);
            Slider slider = Make<Slider>("Slider", s => { s.minValue = 0; s.maxValue = 360; });
            RotateAround follower = Make<RotateAround>("Model", r => r.slider = slider);

            // Half time scale: 25° in 0.5 s means the plain rotator turns 100° per scaled second.
            // The UI spinner ignores the time scale and so runs on unscaled time.
            Time.timeScale = 0.5f;
            Host.Run(0.5f, 0.1f);
            Assert.Equal(25f, spinner.transform.eulerAngles.y, 0);
            Assert.Equal(260f, uiSpinner.transform.eulerAngles.z, 0);

            // A slider value of 30 gives a y angle of 330, which is minus 30 wrapped into 0 to
            // 360.
            slider.value = 30;
            Assert.Equal(330f, follower.transform.eulerAngles.y, 0);
        }

        [Fact]
        public void ScrollbarFillIsTheInverseOfItsValue()
        {
            Scrollbar bar = Make<Scrollbar>();
            scrollbarScript mirror = Make<scrollbarScript>("Mirror", s =>
            {
                s.scrollbarfillObject = bar;
                s.FillObject = new GameObject("Fill");
                s.FillObject.AddComponent<Image>();
            });
            // After one step the fill is one minus the value: 0.25 gives 0.75.
            bar.value = 0.25f;
            Host.Step();
            Assert.Equal(0.75f, mirror.FillObject.GetComponent<Image>().fillAmount, 3);
        }

        [Fact]
        public void CreditsScrollUpAndStartAgainPastTheTop()
        {
            Text display = new GameObject("CreditsText").AddComponent<Text>();
            Credits credits = Make<Credits>("Credits", c => { c.m_CreditsTextFile = new TextAsset("Made by the team"); c.m_CreditsDisplay = display; c.speed = 100f; });

            // The first step loads the text and puts the display at y 100. Four sixtieths of a
            // second later it is back at 0, and deactivating the object leaves it there.
            Host.Step();
            Assert.Equal("Made by the team", display.text);
            Assert.Equal(100f, display.rectTransform.anchoredPosition.y, 1);
            Host.Run(4f / 60f);
            Assert.Equal(0f, display.rectTransform.anchoredPosition.y, 1);

            Host.Step();
            credits.gameObject.SetActive(false);
            Assert.Equal(0f, display.rectTransform.anchoredPosition.y, 1);
        }

        [Fact]
        public void ButtonExtensionTintsItsExtraGraphicsWithTheButtonState()
        {
            Image extra = new GameObject("Label").AddComponent<Image>();
            // The null entry in the array must be skipped without error. The extra graphic takes
            // the button's normal, pressed and disabled colours as its state changes.
            ButtonExtension button = Make<ButtonExtension>("Play", b => b.buttonTransitionGraphicArray = new Graphic[] { extra, null });
            ColorBlock colors = button.colors;
            Assert.Equal(colors.normalColor, extra.canvasRenderer.GetColor());

            button.OnPointerDown(new PointerEventData(null));
            Assert.Equal(colors.pressedColor, extra.canvasRenderer.GetColor());

            button.interactable = false;
            Assert.Equal(colors.disabledColor, extra.canvasRenderer.GetColor());
        }

        [Fact]
        public void FirstTimeImageHidesForGoodOnceDismissed()
        {
            FirstTimeImage intro = Make<FirstTimeImage>("Intro", i => new GameObject("Ok", typeof(Button)).transform.SetParent(i.transform));
            Host.Step();
            intro.GetComponentInChildren<Button>().OnPointerClick(null);
            Assert.False(intro.gameObject.activeSelf);

            // The dismissal survives Host.Reset, so a new instance is inactive as soon as it is
            // made.
            Host.Reset();
            FirstTimeImage again = Make<FirstTimeImage>("Intro");
            Assert.False(again.gameObject.activeSelf);
        }

        [Fact]
        public void SwipeTestReportsTheSwipeMagnitude()
        {
            Text status = new GameObject("Status").AddComponent<Text>();
            Make<SwipeTestScript>("Swipe", s => s.statusText = status);
            // A touch from (100, 200) to (400, 600) moves (300, 400), a magnitude of 500.
            Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(100, 200) });
            Host.Step();
            Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(400, 600) });
            Host.Step();
            Assert.EndsWith("Magnitude : 500", status.text);
        }
    }
}

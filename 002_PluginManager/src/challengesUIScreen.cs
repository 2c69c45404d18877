using Privador.UI;

/// <summary>
/// The Challenges screen; SlideUI forwards its tiles' clicks here.
/// </summary>
public class challengesUIScreen : UIScreen
{
}

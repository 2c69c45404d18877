// The smallest form of TaskEndScreen that the trivia quiz calls, until issue 12 brings
// TaskEndScreen.cs into the build: delete this file then.
public class TaskEndScreen : Privador.UI.UIScreen
{
    public bool triviaWon;
}

/// <summary>
/// Holds one question's index, answer, keypad and three hints; strings start empty rather than
/// null.
/// </summary>
public class QuestionData
{
    public int index;
    public string answer = string.Empty;
    public string keypad = string.Empty;
    public string hint1 = string.Empty;
    public string hint2 = string.Empty;
    public string hint3 = string.Empty;
}

/// <summary>
/// Serializable quiz question tied to a country and continent, with one correct answer and five
/// wrong ones.
/// </summary>
[System.Serializable]
public class Question
{
    public int Index;
    public string Country;
    public string Continent;

    public string QuestionText;
    public string CorrectAnswer;

    public string WrongAnswer1;
    public string WrongAnswer2;
    public string WrongAnswer3;
    public string WrongAnswer4;
    public string WrongAnswer5;

    public string SuccessText;
    public string FlyTo;
}

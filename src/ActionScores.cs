/// <summary>
/// Serializable default point values for each action, exposed through GameManager.actionScore.
/// </summary>
[System.Serializable]
public class ActionScores
{
	public int dashScore = 30;
	public int comboAreaScore = 200;
	public int groundSlamScore = 50;
	public int airTimeScore = 2;
	public int slideScore = 1;
	public int counterDashScore = 15;
}

/// <summary>
/// Plain record of one level's number, star count and score.
/// </summary>
internal struct LevelScore
{
   public int Level;
   public int Stars;
   public int Score;
}

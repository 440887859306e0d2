/// <summary>
/// Plain record of a hazard's x/y position, action value and delay.
/// </summary>
internal struct HazardAction
{
  public float x;
  public float y;
  public float Action;
  public float delay;
}

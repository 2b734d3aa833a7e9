/// <summary>
/// Holds a number and a claimed flag, with get and set methods that read and write the same
/// properties.
/// </summary>
public class RewardSlot 
{
    public int number { get; set; }
    public bool isClaimed { get; set; }

    public int GetNumber()
    {
        return number;
    }

    public void SetNumber(int value)
    {
        number = value;
    }

    public bool GetIsClaimed()
    {
        return isClaimed;
    }

    public void SetIsClaimed(bool value)
    {
        isClaimed = value;
    }
}

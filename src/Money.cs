/// <summary>
/// Global coin balance starting at 300; upgrades spend it and save resets restore it.
/// </summary>
public static class Money
{
    public static int money = 300;
}

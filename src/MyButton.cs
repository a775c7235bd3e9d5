/// <summary>
/// Menu button of the old OnGUI title; Title keeps an array of them that it never fills.
/// </summary>
public class MyButton
{
}

/// <summary>
/// NativeDialog subclass that passes the game object name to the base constructor and overrides all
/// three Show overloads, for one, two or three buttons, with empty bodies, so calls through it do
/// nothing.
/// </summary>
public class iOSDialog : NativeDialog
{
    public iOSDialog( string gameObject ) : base( gameObject ){}
    
    public override void	Show( string str_title, string str_message, string str_button0 )
	{
	}
	
	public override void Show( string str_title, string str_message, string str_button0, string str_button1 )
	{
	}

	public override void Show( string str_title, string str_message, string str_button0, string str_button1, string str_button2 )
	{
	}
}

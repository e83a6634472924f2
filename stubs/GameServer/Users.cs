// The stand-in's users.
public class User
{
	public string Id = string.Empty;
}

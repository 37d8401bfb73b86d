/// <summary>
/// The hall pages from which ConnectManager2 learns the server address.
/// </summary>
public class Setting {
	public static string Primary_Hall = "http://127.0.0.1:8080/hall/primary";
	public static string Secondary_Hall = "http://127.0.0.1:8080/hall/secondary";
}

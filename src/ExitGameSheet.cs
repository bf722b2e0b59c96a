// The sheet asking to leave the game.
public class ExitGameSheet : MenuSheet
{
}

// The sheet to pick a save game.
public class SelectSaveSheet : MenuSheet
{
}

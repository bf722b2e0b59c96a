// The sheet showing the driving controls.
public class ControlsSheet : MenuSheet
{
}

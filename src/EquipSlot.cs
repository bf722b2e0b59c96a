// One equipment slot of the player: what it holds and whether it is unlocked.
public class EquipSlot
{
    public string itemId = "";
    public int unlockState = 1;
}

// A weapon of the player; its name is also its sprite name.
public class UserWeapon
{
    public string name;
    public int price;
    public bool owned;
}

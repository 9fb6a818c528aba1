/// <summary>
/// The weeding helper animal: dragged like the Rake, it scratches the weeds under its bounds while
/// pressed.
/// </summary>
public class Chicken : Shovel {
}

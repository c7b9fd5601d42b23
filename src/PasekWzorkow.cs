/// <summary>
/// One pattern stripe of a pot: the brush id (-1 empty) and which slice of the brush it shows.
/// </summary>
public class PasekWzorkow {
	public int material_id = -1;
	public int pasek_y;
}

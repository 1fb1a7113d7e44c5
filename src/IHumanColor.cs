/// <summary>
/// A component that carries a skin and hair colour pair.
/// </summary>
public interface IHumanColor {
	HumanColor Color { get; set; }
}

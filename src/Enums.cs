/// <summary>
/// Block colours including a Disable value, and rub sound kinds.
/// </summary>
public enum BlockColor {
    Purple, 
    Blue,
    Red,
    Yellow,
    Disable
}

public enum RubAudioType {
    Crisp,
    Fast,
    Quiet,
    Slight,
    Strong
}

/// <summary>
/// Values the ad service sets for the scenes: 1 shows the video reward buttons, and the games buttons.
/// </summary>
public class GlobalValue {

    public static int VideoAppear;

    public static int UITpyeAppear;
}

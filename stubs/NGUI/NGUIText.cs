// Stand-in for NGUI's NGUIText (headless).

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center }
}

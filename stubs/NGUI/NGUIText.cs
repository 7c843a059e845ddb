// Stand-in for NGUI's NGUIText and BetterList (the NGUI plug-in is not on this machine).
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class NGUIText
{
    // Removes NGUI's markup: [RRGGBB], [RRGGBBAA], [-], [b] [i] [u] [s] [sub] [sup] [c] [url=...] and their closings.
    public static string StripSymbols(string text) =>
        text == null ? null : Regex.Replace(text, @"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?(?:[bisuc]|sub|sup|url(?:=[^\]]*)?))\]", "");
}

// NGUI's list: the game uses size, Add, Insert, Remove, IndexOf, Clear, the indexer and foreach.
public class BetterList<T> : List<T>
{
    public int size => Count;
}

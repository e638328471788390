// Stand-in for the UniVersionManager plug-in (which asks the device for the app's version name and
// build number): reads both from the version.txt the game ships in Resources, as SystemInfo's comment
// names it: the version on the first line, the build number on the second (e.g. "1.0.0\n1").
using UnityEngine;

public static class UniVersionManager
{
    /// <summary>The version name: version.txt's first line, or "" when the file is missing.</summary>
    public static string GetVersion() { return Line(0); }

    /// <summary>The build number: version.txt's second line, or "" when the file or the line is missing.</summary>
    public static string GetBuildVersion() { return Line(1); }

    static string Line(int index)
    {
        var asset = Resources.Load<TextAsset>("version");
        if (asset == null) return string.Empty;
        var lines = asset.text.Replace("\r", "").Split('\n');
        return index < lines.Length ? lines[index].Trim() : string.Empty;
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game through the example's host as a new process would, and drives it as a player does.
/// </summary>
static class Play
{
    static Dictionary<FieldInfo, object> firstValues;

    /// <summary>A new start: the game's own statics back at their first values, then the host.</summary>
    public static Host Start(string prefsFile = null)
    {
        IEnumerable<FieldInfo> fields = typeof(GameManager).Assembly.GetTypes()
            .Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine"))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.ContainsGenericParameters);
        if (firstValues == null) firstValues = fields.ToDictionary(f => f, f => f.GetValue(null));
        else foreach (KeyValuePair<FieldInfo, object> f in firstValues) f.Key.SetValue(null, f.Value);
        return new Host(prefsFile);
    }

    public static int Coins { get { return PlayerPrefs.GetInt(GameConstants.currency); } }

    public static bool Shown(string name) { return Engine.Objects.Any(g => g.name == name && g.activeInHierarchy); }

    public static GameObject Object(string name) { return Engine.Objects.First(g => g.name == name); }

    public static string Text(string name) { return Object(name).GetComponent<UnityEngine.UI.Text>().text; }

    public static void NoExceptions() { Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Exception")); }

    /// <summary>From the showroom into a drift run with the car at that index, past the countdown.</summary>
    public static Host DriftRun(int car = 0)
    {
        Host host = Start();
        host.Run("click MainMenu.ScrollCar " + car);
        PlayerPrefs.SetInt("car" + car, 1);
        host.Run("click MainMenu.Play");
        host.Frames(181);
        Assert.Equal("DriftStage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        host.Frames(181);
        return host;
    }

    public static CarController_Mobile Car { get { return Host.Find<CarController_Mobile>(); } }

    public static Vector3 NextCorner
    {
        get { return Host.Find<TrackGenerator>().GetRowStartPosition(GameManager.instance.GetCorners == 0 ? 0 : 1); }
    }

    // How far the car is past the middle of the next corner, along the way it drives.
    static float PastCorner(Vector3 corner, Vector3 way) { return Vector3.Dot(Car.transform.position - corner, way); }

    /// <summary>
    /// Holds the finger from 6 units before the next corner's middle and lets go at releaseAt past
    /// it (negative: before it); returns whether the car is still driving afterwards.
    /// </summary>
    public static bool TakeCorner(Host host, float releaseAt)
    {
        Vector3 corner = NextCorner, d = corner - Car.transform.position;
        Vector3 way = Math.Abs(d.x) > Math.Abs(d.z) ? new Vector3(Math.Sign(d.x), 0, 0) : new Vector3(0, 0, Math.Sign(d.z));
        int corners = GameManager.instance.GetCorners;
        for (int i = 0; i < 2000 && PastCorner(corner, way) < Math.Min(-6f, releaseAt - 1f); i++) host.Frames(1);
        host.Run("press");
        for (int i = 0; i < 2000 && Car && PastCorner(corner, way) < releaseAt && Time.timeScale == 1f; i++) host.Frames(1);
        host.Run("release");
        for (int i = 0; i < 120 && Car && Time.timeScale == 1f && GameManager.instance.GetCorners == corners; i++) host.Frames(1);
        return Time.timeScale == 1f && GameManager.instance.GetCorners == corners + 1;
    }
}

using System;
using UnityEngine;

/// <summary>
/// The engine's asset part: the prefabs the levels file names, built as the scripts look them up. Grid
/// cells are 1.55 by 0.89 apart; a piece's Up/Down/Left/Right edge children sit on the neighbouring cells,
/// so they touch the dots, arrows and shapes there. Parts no script names are called "Owner/part", which
/// the host leaves out of what it prints.
/// </summary>
public static class Prefabs
{
    const float X = 1.55f, Y = 0.89f;
    /// <summary>One grid step along a line or arrow, which points along its own +x.</summary>
    const float Step = 1.7873f;

    public static void Register()
    {
        Engine.RegisterPrefab("Cube", () => Shape("Cube", typeof(Cubes), "Hint arrows"));
        Engine.RegisterPrefab("Mummy", () => Shape("Mummy", typeof(Mummy), "Mummy"));
        Engine.RegisterPrefab("Platform", () => Platform("Platform", null, true));
        Engine.RegisterPrefab("MovingPlatform", () => Platform("MovingPlatform", typeof(MovingPlatform), true));
        Engine.RegisterPrefab("EmptyMoving", () => Platform("EmptyMoving", typeof(MovingPlatform), false));
        Engine.RegisterPrefab("RaisingPlatform", () => Platform("RaisingPlatform", typeof(RaisingPlatform), true));
        Engine.RegisterPrefab("EmptyRaising", () => Platform("EmptyRaising", typeof(RaisingPlatform), false));
        Engine.RegisterPrefab("FallsPlatform", () => Platform("FallsPlatform", typeof(FallsPlatform), true));
        Engine.RegisterPrefab("EmptyFalls", () => Platform("EmptyFalls", typeof(FallsPlatform), false));
        Engine.RegisterPrefab("Line", Line);
        Engine.RegisterPrefab("Arrow", Arrow);
        Engine.RegisterPrefab("Fire1", () => Enemy("Fire1", "Fire", typeof(Fire)));
        Engine.RegisterPrefab("Zombie", () => Enemy("Zombie", "Zombie", typeof(Zombie), typeof(PathDataHandler)));
        // A kraken stands off the board's edge; its three tentacles reach along the row it strikes.
        Engine.RegisterPrefab("Kraken", () => Kraken("Kraken", new Vector2(-1.24f, -0.72f), new Vector2(-X, -Y)));
        Engine.RegisterPrefab("KrakenLeft", () => Kraken("KrakenLeft", new Vector2(1.04f, -0.57f), new Vector2(X, -Y)));
        Engine.RegisterPrefab("Tutorial1", () => Part(null, "Tutorial1", "Tutorial1", Vector2.zero, 0.3f));
    }

    /// <summary>A child (or root) with a trigger circle when radius is above zero.</summary>
    static GameObject Part(GameObject parent, string name, string tag, Vector3 at, float radius, bool active = true)
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = at;
        if (radius > 0)
        {
            var c = g.AddComponent<CircleCollider2D>();
            c.radius = radius;
            c.isTrigger = true;
        }
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// A cube or mummy: edges 0-3 (Up, Down, Left, Right), the body at 4 (swiped, scaled, coloured), smoke at 5
    /// (its child 2 holds six sprites), blanks to 11 and child 12 for a cube's hint arrows; a mummy's 11 is its
    /// wrath highlight, named as Wrath.WrathStrike knows it.
    /// </summary>
    static GameObject Shape(string name, Type script, string extra)
    {
        var g = Part(null, name, name, Vector2.zero, 0.3f);
        g.AddComponent<Animator>();
        g.AddComponent(script);
        g.AddComponent<PathDataHandler>();
        Part(g, name + "/Up", "Up", new Vector2(-X, Y), 0.2f);
        Part(g, name + "/Down", "Down", new Vector2(X, -Y), 0.2f);
        Part(g, name + "/Left", "Left", new Vector2(-X, -Y), 0.2f);
        Part(g, name + "/Right", "Right", new Vector2(X, Y), 0.2f);
        // In front (lowest z), so a press on the piece finds its body.
        var body = Part(g, name + "/Body", "Untagged", new Vector3(0, 0, -1), 0);
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<CircleCollider2D>().radius = 0.8f;
        body.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        var smoke = Part(g, name + "/Smoke", "Untagged", Vector2.zero, 0);
        for (int i = 0; i < 3; i++) Part(smoke, name + "/Smoke" + i, "Untagged", Vector2.zero, 0);
        for (int i = 0; i < 6; i++) Part(smoke.transform.GetChild(2).gameObject, name + "/Puff", "Untagged", Vector2.zero, 0).AddComponent<SpriteRenderer>();
        for (int i = 6; i < 11; i++) Part(g, name + "/" + i, "Untagged", Vector2.zero, 0);
        if (script == typeof(Mummy))
        {
            Highlight(g, extra);
        }
        else
        {
            Part(g, name + "/11", "Untagged", Vector2.zero, 0);
            var arrows = Part(g, extra, "Untagged", Vector2.zero, 0, false);
            foreach (var side in new[] { "U", "D", "L", "R" }) Part(arrows, "Hint " + side, "Untagged", Vector2.zero, 0);
        }
        return g;
    }

    /// <summary>The lit-up enemy shown in wrath mode: pressing it strikes the enemy it is named after.</summary>
    static GameObject Highlight(GameObject parent, string name)
    {
        return Part(parent, name, "Untagged", new Vector3(0, 0, -2), 0.5f, false);
    }

    /// <summary>Child 0 "Platform" (the tile sprite), child 1 "BlackDot" (the Dot) unless the platform is empty.</summary>
    static GameObject Platform(string name, Type script, bool dot)
    {
        var g = Part(null, name, "Platform", Vector2.zero, script == null ? 0 : 0.3f);
        if (script != null)
        {
            g.AddComponent(script);
            g.AddComponent<PathDataHandler>();
        }
        Part(g, "Platform", "Untagged", Vector2.zero, 0).AddComponent<SpriteRenderer>();
        if (dot)
        {
            var d = Part(g, "BlackDot", "Untagged", Vector2.zero, 0.2f);
            d.AddComponent<SpriteRenderer>();
            d.AddComponent<Dot>();
        }
        return g;
    }

    /// <summary>A line from its Start end (here) one step along +x to its End end; scaled, it spans more steps.</summary>
    static GameObject Line()
    {
        var g = Part(null, "Line", "Line", Vector2.zero, 0);
        g.AddComponent<Line>();
        Part(g, "Line/Start", "Start", Vector2.zero, 0.2f);
        Part(g, "Line/End", "End", new Vector2(Step, 0), 0.2f);
        return g;
    }

    /// <summary>An arrow sends a piece on to the dot its ArrowD child touches, one step along its +x.</summary>
    static GameObject Arrow()
    {
        var g = Part(null, "Arrow", "Arrow", Vector2.zero, 0.2f);
        g.AddComponent<Arrow>();
        Part(g, "Arrow/D", "ArrowD", new Vector2(Step, 0), 0.2f);
        Part(g, "Arrow/Image", "Untagged", Vector2.zero, 0).AddComponent<SpriteRenderer>();
        return g;
    }

    /// <summary>Fire or zombie: the piece on its cell, with its wrath highlight at child 2.</summary>
    static GameObject Enemy(string name, string tag, params Type[] scripts)
    {
        var g = Part(null, name, tag, Vector2.zero, 0.3f);
        g.AddComponent<Animator>();
        foreach (var s in scripts) g.AddComponent(s);
        Part(g, name + "/0", "Untagged", Vector2.zero, 0);
        Part(g, name + "/1", "Untagged", Vector2.zero, 0);
        Highlight(g, name);
        return g;
    }

    /// <summary>
    /// Child 0 is the body (its scale shows all three tentacles; its child 4 the wrath highlight), children 1-3
    /// the tentacles. The Rigidbody2D makes them one body, so their contacts reach the Kraken script.
    /// </summary>
    static GameObject Kraken(string name, Vector2 first, Vector2 along)
    {
        var g = Part(null, name, "Kraken", Vector2.zero, 0);
        g.AddComponent<Animator>();
        g.AddComponent<Kraken>();
        g.AddComponent<PathDataHandler>();
        g.AddComponent<Rigidbody2D>().isKinematic = true;
        var body = Part(g, name + "/Body", "Untagged", Vector2.zero, 0);
        for (int i = 0; i < 4; i++) Part(body, name + "/Body" + i, "Untagged", Vector2.zero, 0);
        Highlight(body, "Kraken");
        for (int i = 0; i < 3; i++) Part(g, name + "/Tentacle", "Untagged", first + along * i, 0.3f);
        return g;
    }
}

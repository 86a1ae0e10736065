using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a fresh launch: every static field of the engine stand-in and of the scripts goes back to
// the value it had at the first launch (a new empty collection where it held one), and the log is captured.
public abstract class Host
{
    private static readonly Dictionary<FieldInfo, object> Starts = new[] { typeof(Player), typeof(ScoreManager) }
        .SelectMany(known => known.Assembly.GetTypes())
        .Where(type => !type.Name.Contains('<') && !type.IsGenericTypeDefinition)
        .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(field => !field.IsLiteral && !field.IsInitOnly)
        .ToDictionary(field => field, field => field.GetValue(null));

    protected readonly StringWriter Log = new StringWriter();

    protected Host()
    {
        foreach (var (field, start) in Starts)
            field.SetValue(null, start is IEnumerable and not string ? Activator.CreateInstance(start.GetType()) : start);
        Console.SetOut(Log);
    }

    protected static T Live<T>(string name, params object[] fields) where T : Component
    {
        var component = GameScene.Make<T>(name, fields);
        component.gameObject.SetActive(true);
        return component;
    }

    protected static int Coins => PlayerPrefsData.GetCoins();

    protected static int[] Cards() => Enumerable.Range(0, 105).Select(ItemsController.GetCards).ToArray();

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static Image Image(string name) => GameObject.Find(name).GetComponent<Image>();

    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
}

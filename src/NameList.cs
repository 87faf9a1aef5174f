/*
 * Returns one of six fixed names, chosen uniformly by a single shared System.Random instance.
 */
using System;
using System.Collections.Generic;

public static class NameList {
    static Random random = new Random();

    static List<string> humanNames = new List<string>() { "Bob", "John", "Marcie", "Mycah", "Ludovic", "Gerard" };

    public static string GetRandomHumanName() => humanNames[random.Next(humanNames.Count)];
}

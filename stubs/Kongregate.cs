// Stand-in for Kongregate's statistics service: it keeps each stat it is sent and reports it on the
// event output; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public static class Kongregate
{
    /// <summary>Each stat sent, as "name=value", in order.</summary>
    public static readonly List<string> Submitted = new List<string>();

    public static void SubmitStat(string statName, int value)
    {
        Submitted.Add(statName + "=" + value);
        Engine.Report("Kongregate.SubmitStat " + statName + " " + value);
    }
}

using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ZScratch : Played
{
    static object F(object o, string n) { return o.GetType().GetField(n, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o); }
    [Fact]
    public void Explore()
    {
        var w = new StringWriter();
        Start();
        Do("click m_startBtn", "wait 1");
        var sm = GameManager.StageManager;
        Ring[] rings = (Ring[])F(sm, "m_Rings");
        foreach (var r in rings) w.WriteLine(r.name + " x=" + r.transform.position.x + " ready=" + r.leftColliderTransform.gameObject.activeSelf + " width=" + r.width + " left=" + r.leftColliderTransform.position.x);
        w.WriteLine("player " + GameManager.PlayerManager.player.position);
        for (int i = 0; i < 14; i++) { Do("tap", "wait 0.5"); w.WriteLine("player " + GameManager.PlayerManager.player.position + " over=" + sm.isGameOver + " ts=" + Time.timeScale); }
        w.WriteLine("exc " + m_Game.Exceptions);
        File.WriteAllText("/tmp/me/out.txt", w.ToString());
    }
}

// The host's part: loads the menu, reads one line of input a frame and runs the frame loop.
// A line holds the keys held (KeyCode names), "@x,z" for the mouse over the ground point (x, z),
// UI button method names to click, "*N" to run the frame N times and "show" to print the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
Engine.Load(0);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    var keys = new List<KeyCode>();
    int times = 1;
    bool show = false;
    foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        if (word == "show") show = true;
        else if (word[0] == '*') times = int.Parse(word.Substring(1));
        else if (word[0] == '@')
        {
            float[] xz = word.Substring(1).Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            Engine.mouse = new Vector3(xz[0], xz[1], 0);
        }
        else if (Enum.TryParse(word, out KeyCode key) && char.IsLetter(word[0])) keys.Add(key);
        else foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy).ToArray()) go.SendMessage(word);
    }
    Engine.Hold(keys.ToArray());
    for (int i = 0; i < times && !Engine.quit; i++) Engine.Frame();
    if (!show) continue;
    foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy))
    {
        Console.WriteLine(go.name + " " + go.transform.position);
        TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
        if (text != null) Console.WriteLine("  text \"" + text.text + "\"");
        Image image = go.GetComponent<Image>();
        if (image != null) Console.WriteLine("  fill " + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
    }
}

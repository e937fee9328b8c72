/*
 * Typed input, a line each: "wait S" runs S seconds of frames, "down [X Y]" and "up" press and let
 * go of the touch, "key NAME" presses and lets go of a key, "click NAME" clicks the Button of that
 * name. Each answers with one status line: the state, score and stars, the car, the panels and the
 * texts shown.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Driver
{
    public static string Do(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                Frames.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "down":
                string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Frames.Touch(true, xy.Length == 2
                    ? new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0)
                    : new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
                Frames.Step();
                break;
            case "up":
                Frames.Touch(false, Input.mousePosition);
                Frames.Step();
                break;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(rest, out key)) { return "no key " + rest; }
                Frames.Key(key);
                Frames.Run(2 * Frames.step);
                break;
            case "click":
                GameObject target = GameObject.Find(rest);
                Button button = target == null ? null : target.GetComponent<Button>();
                if (button == null) { return "no button " + rest + " shown"; }
                button.onClick.Invoke();
                Frames.Step();
                break;
            default:
                return "unknown command: " + line;
        }
        return Status();
    }

    public static string Status()
    {
        var s = string.Format(CultureInfo.InvariantCulture, "[{0}]", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        if (GameplayController.instance != null)
        {
            s += " " + GameplayController.instance.state;
        }
        if (ScoreHandler.instance != null)
        {
            s += string.Format(" score {0} stars {1}", ScoreHandler.instance.score, ScoreHandler.instance.specialPoints);
        }
        if (Car.instance != null)
        {
            Transform car = Car.instance.transform;
            s += string.Format(CultureInfo.InvariantCulture, " car ({0:F1}, {1:F1}) heading {2:F0}", car.position.x, car.position.y, car.eulerAngles.z);
        }
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null)
        {
            var panels = Enumerable.Range(0, canvas.transform.childCount).Select(i => canvas.transform.GetChild(i).gameObject)
                .Where(go => go.activeSelf && go.GetComponent<Text>() == null && go.GetComponent<Button>() == null).Select(go => go.name);
            s += " | panels: " + string.Join(", ", panels);
            var texts = canvas.GetComponentsInChildren<Text>().Where(t => t.text.Length > 0).Select(t => t.name + "=\"" + t.text + "\"");
            s += " | texts: " + string.Join(", ", texts);
        }
        return s;
    }
}

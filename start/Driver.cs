/*
 * Typed input, a line each: "wait S" runs S seconds of frames, "down [X Y]" and "up" press and let
 * go of the touch, "key NAME" presses and lets go of a key, "click NAME" clicks the Button of that
 * name, "drag NAME" drags from the object of that name. Each answers with one status line: the
 * state, score and stars, the car and its look, the panels, the texts and the images shown; a typed
 * mistake is answered with what is wrong.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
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
                float seconds;
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { return "wait takes seconds, e.g. wait 1.5"; }
                Frames.Run(seconds);
                break;
            case "down":
                string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                float x = Screen.width / 2f, y = Screen.height / 2f;
                if (xy.Length != 0 && (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)))
                {
                    return "down takes a screen pixel X Y, or nothing";
                }
                Frames.Touch(true, new Vector3(x, y, 0));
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
            case "drag":
                GameObject from = GameObject.Find(rest);
                if (from == null) { return "no object " + rest + " shown"; }
                // As the event system does: pressing a button selects it; the nearest handlers on
                // the object or above it get the drag's beginning and end.
                var drag = new PointerEventData { selectedObject = from.GetComponent<Button>() != null ? from : null };
                IBeginDragHandler begin = Nearest<IBeginDragHandler>(from.transform);
                IEndDragHandler end = Nearest<IEndDragHandler>(from.transform);
                if (begin == null && end == null) { return "nothing to drag at " + rest; }
                begin?.OnBeginDrag(drag);
                end?.OnEndDrag(drag);
                break;
            default:
                return "unknown command: " + line;
        }
        return Status();
    }

    static T Nearest<T>(Transform t) where T : class
    {
        for (; t != null; t = t.parent)
        {
            T handler = t.GetComponent<T>();
            if (handler != null) { return handler; }
        }
        return null;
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
            SpriteRenderer look = car.GetComponentInChildren<CarSprite>().GetComponent<SpriteRenderer>();
            Transform items = ShopItemContainer.instance.transform;
            ShopItem item = Enumerable.Range(0, items.childCount).Select(i => items.GetChild(i).GetComponent<ShopItem>())
                .FirstOrDefault(i => i.sprite.sprite == look.sprite);
            s += " look " + (!look.enabled ? "hidden" : item != null ? item.name : "none");
        }
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null)
        {
            var panels = Enumerable.Range(0, canvas.transform.childCount).Select(i => canvas.transform.GetChild(i).gameObject)
                .Where(go => go.activeSelf && go.GetComponent<Text>() == null && go.GetComponent<Button>() == null).Select(go => go.name);
            s += " | panels: " + string.Join(", ", panels);
            var texts = canvas.GetComponentsInChildren<Text>().Where(t => t.text.Length > 0).Select(t => t.name + "=\"" + t.text + "\"");
            s += " | texts: " + string.Join(", ", texts);
            var images = canvas.GetComponentsInChildren<Image>().Select(i => i.transform.parent.name + "/" + i.name
                + (i.color.Equals(Color.black) ? " black" : "") + (i.fillAmount < 1 ? i.fillAmount.ToString(" 0.00", CultureInfo.InvariantCulture) : ""));
            s += " | images: " + string.Join(", ", images);
        }
        return s;
    }
}

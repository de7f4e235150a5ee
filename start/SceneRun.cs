// The start: the run's parts that the scene and its prefabs hold: the castle's inside and outside
// objects, the revive popup, the stage clear fade, the scarecrow's bubble, effects that remove
// themselves, and the one clip event that the game needs (the scarecrow's die clip).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Stands in for an animator's clips: when the Animator's "Change" takes one of the values,
/// after the clip's length the clip's event message is sent to this object, as the clip would.</summary>
public class ClipEvents : MonoBehaviour
{
    [Serializable]
    public class ClipEvent
    {
        public int _value;
        public float _seconds;
        public string _message;
        public int _argument;
    }

    public List<ClipEvent> _events = new List<ClipEvent>();
    Animator _animator;
    int _last;

    void Awake() { _animator = GetComponent<Animator>(); }

    void Update()
    {
        int value = _animator.GetInteger("Change");
        if (value == _last) return;
        _last = value;
        foreach (var e in _events)
            if (e._value == value) StartCoroutine(Fire(e));
    }

    IEnumerator Fire(ClipEvent e)
    {
        yield return new WaitForSeconds(e._seconds);
        SendMessage(e._message, e._argument, SendMessageOptions.DontRequireReceiver);
    }
}

public static partial class Scene
{
    static partial void PrefabsRun()
    {
        // The scarecrow's die clip (Change 2) ends with the event that removes it (ZGMonsterAnimation
        // passes it to ZGScarecrow.ChangeAnimation(3)).
        var scarecrow = Prefab("Scarecrow").GetComponent<ZGScarecrow>()._animator.gameObject;
        scarecrow.AddComponent<ZGMonsterAnimation>();
        scarecrow.AddComponent<ClipEvents>()._events.Add(new ClipEvents.ClipEvent { _value = 2, _seconds = 1f, _message = "SetState", _argument = 3 });

        // The falling fire hits within the knight's size, and the HP cells have their sprites.
        Prefab("Fire").GetComponent<ZGMissile>()._spherecollider.radius = 0.05f;
        foreach (var hp in new[] { "HP S Sprite", "HP M Sprite", "HP L Sprite" }) Prefab(hp).GetComponent<UISprite>().spriteName = "hp_gauge";
        // Damage numbers and effects go away by themselves (the coin label too, in BuildRun).
        foreach (var effect in new[] { "Damage", "Change", "HeartDropObject" }) Prefab(effect).gameObject.AddComponent<ZGAutoDeleteEffect>();

        // The castle in the town: its inside shows only while the knight is in it (ZGObjectEnable),
        // its outside wall clears then (ZGBlockColor).
        var town = Patterns["StartPattern"];
        var castle = town.transform.Find("Castle1").localPosition;
        var inside = Child(town.gameObject, "CastleInside");
        inside.transform.localPosition = castle + new Vector3(0f, -0.1f, 0.5f);
        inside.AddComponent<SpriteRenderer>().sprite = new Sprite("castle_inside");
        inside.AddComponent<ZGObjectEnable>();
        var wall = Child(town.gameObject, "CastleWall");
        wall.transform.localPosition = castle + new Vector3(0f, 0f, -0.5f);
        wall.AddComponent<SpriteRenderer>().sprite = new Sprite("castle_wall");
        wall.AddComponent<ZGBlockColor>();
    }

    static partial void BuildRun()
    {
        var m = UIManager;
        // The sky outside the castle (ZGBlockManager.Change): hidden while the knight is in the castle.
        var blocks = ZGGamePlayOf(GamePlayInput)._blockManager;
        var outside = Child(blocks.transform.parent.gameObject, "Outside");
        blocks._blackObject = new[] { outside };
        blocks._blackSprite = new[] { Child(outside, "sky").AddComponent<SpriteRenderer>() };

        // The revive popup: a heart for another try, or the end popup.
        var revive = m._revivePopup.GetComponent<ZGRevivePopupUI>();
        Label(m._revivePopup, "text", "Revive with a heart?");
        Label(Button(m._revivePopup, "OK", revive, "Clk_OK").gameObject, "label", "OK");
        Label(Button(m._revivePopup, "NO", revive, "Clk_NO").gameObject, "label", "NO");

        // The stage clear banner fades after a while.
        foreach (var sprite in new[] { m._bossKillEffect._sprite, m._bossKillEffect._backSprite })
        {
            var fade = sprite.gameObject.AddComponent<TweenAlpha>();
            fade.from = 1f;
            fade.delay = 2f;
            fade.to = 0f;
            fade.enabled = false;
        }

        // The scarecrow's bubble: the ready text and the time left show on its one label; the text
        // changer sits outside the bubble, so that showing the bubble does not put the ready text back.
        var talk = UIRoot.GetComponentInChildren<ZGScarecrowTalkUI>(true);
        talk._labelChange.transform.SetParent(UIRoot.transform, false);
        talk._labelChange._item.Label = talk._label;

        m._actionCoinLabel.gameObject.AddComponent<ZGAutoDeleteEffect>();
    }
}

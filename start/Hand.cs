// The start, the host's part: what the scenes set by hand and the code cannot imply - list lengths,
// the components an object looks up on itself, and legacy animation clips with the events the code
// names (AnimationControl.PlayComplete, ReadyStart.PlayNext/PlayComplete, Combo.AnimationEnd,
// GameLife.Complete, RankUpPopup.View/Complete, LevelUpPopup.View).
using System;
using UnityEngine;

namespace Start
{
    public static class Hand
    {
        public static void Setup()
        {
            Wiring.Lengths.Clear(); Wiring.Extras.Clear(); Wiring.Companions.Clear(); Wiring.Empty.Clear();
            // Only the fish of a background carry a splash (BgObject checks for it); the title's don't.
            Wiring.Empty.Add("BgObject.effectAnim");
            Len(3, "SceneTitle.bgobjs");
            Len(5, "HeartDisplay.heart", "HeartMsgPopup.labels", "FeverLife.life", "ParticleManager.iceballs", "ParticleManager.fireballs",
                "StorePopup.bags", "StorePopup.prices", "StorePopup.hots", "StorePopup.sales", "StorePopup.bonuses", "StorePopup.pricebgs");
            Len(6, "ItemPopup.ListItems", "ItemDiscountPopup.ListItems", "ItemRebirthPopup.ListItems");
            Len(3, "ItemPopup.equipItems", "ItemDiscountPopup.equipItems", "ItemRebirthPopup.equipItems", "SparkManager.particles");
            Len(4, "GameLife.lifeAnims");
            Len(10, "SugarManager.objs");
            Len(20, "BoxManager.boxs");
            Wiring.Extras["Angel.box"] = new[] { typeof(Box) };
            Wiring.Extras["BoxManager.boxs"] = new[] { typeof(Box) };
            Wiring.Extras["BgObject.effectAnim"] = new[] { typeof(UISpriteAnimationCustom) };
            Wiring.Extras["RankListItem.buttonSendHeart"] = new[] { typeof(UISprite) };
            Wiring.Extras["MailListItem.buttonGetMail"] = new[] { typeof(UISprite) };
            // Blank art for the game's "Ready" and "Go", the help hand and the combo item's icon.
            foreach (string k in new[] { "ReadyStart.ready", "ReadyStart.start", "GameManager.HelpHand", "GameManager.buffCombo" }) Wiring.Extras[k] = new[] { typeof(UISprite) };
            Wiring.Companions[typeof(BgObject)] = new[] { typeof(UISprite) };
            Wiring.Companions[typeof(ButtonWall)] = new[] { typeof(BoxCollider) };
            foreach (Type t in new[] { typeof(AnimationControl), typeof(Box), typeof(ReadyStart), typeof(CountDown321), typeof(SugarUI),
                typeof(TutorialHand), typeof(RankUpPopup), typeof(LevelUpPopup) })
                Wiring.Companions[t] = new[] { typeof(Animation) };
            Wiring.BeforeWire = Before;
            Wiring.AfterWire = After;
        }

        static void Len(int n, params string[] keys) { foreach (string k in keys) Wiring.Lengths[k] = n; }

        static void Clip(Component c, AnimationClip clip)
        {
            Animation a = Wiring.Add<Animation>(c.gameObject);
            if (a.clip == null) a.clip = clip;
        }

        static void Before(Component c)
        {
            if (c is AnimationControl)
            {
                // The animated object is the control's own: the clip's end event reaches PlayComplete.
                ((AnimationControl)c).anim = c.gameObject;
                // Blank art named after the object ("good", "timeUp", "lifeAnims0"...), shown while it plays.
                UISprite art = Wiring.Add<UISprite>(c.gameObject);
                art.atlas = Wiring.Atlas;
                if (art.spriteName == "") art.spriteName = c.name;
                Clip(c, Art.Clip("show", 1f, "PlayComplete", 1f));
            }
            else if (c is ReadyStart) Clip(c, Art.Clip("readygo", 2f, "PlayNext", 1f, "PlayComplete", 2f));
            else if (c is RankUpPopup) Clip(c, Art.Clip("rankup", 1.5f, "View", 0.3f, "Complete", 1.5f));
            else if (c is LevelUpPopup) Clip(c, Art.Clip("levelup", 1f, "View", 0.3f));
            else if (c is Box) Clip(c, Art.Clip("bounce", 0.3f));
            else if (c is CountDown321) Clip(c, Art.Clip("count", 3f));
            else if (c is SugarUI) Clip(c, Art.Clip("sugar", 0.5f));
            else if (c is TutorialHand) Clip(c, Art.Clip("hand", 1f));
            else if (c is GameLife)
            {
                GameLife life = (GameLife)c;
                life.clipAdd = Art.Clip("lifeAdd", 0.5f, "Complete", 0.5f);
                // GameLife.Complete (the next add or removal) runs before PlayComplete hides the heart and stops the clip.
                life.clipRemove = Art.Clip("lifeRemove", 0.5f, "Complete", 0.45f, "PlayComplete", 0.5f);
            }
        }

        static void After(Component c)
        {
            if (c is GameLife)
                foreach (AnimationControl a in ((GameLife)c).lifeAnims) Relay(a.gameObject, c.gameObject);
            else if (c is Combo)
            {
                Combo combo = (Combo)c;
                combo.movoanimation.clip = Art.Clip("combo", 1f, "AnimationEnd", 1f);
                Relay(combo.movoanimation.gameObject, c.gameObject);
            }
            else if (c is UICheckbox)
            {
                // The tick a checkbox shows while checked (NGUI's checkSprite, set in the scene).
                UICheckbox box = (UICheckbox)c;
                box.checkSprite = Wiring.Add<UISprite>(Wiring.Child(c.gameObject, "checkSprite"));
                box.checkSprite.spriteName = "checkSprite";
                box.isChecked = box.isChecked;
            }
            else if (c is BoomAni) ((BoomAni)c).spriteanim.mPrefix = "boom";
            else if (c is CountDown321)
            {
                // The 3-2-1 runs a frame a second (the rebirth resumes play after 3.1 s) and is hidden until played.
                UISpriteAnimationCustom count = ((CountDown321)c).spriteanim;
                count.mPrefix = "count";
                count.mFPS = 1;
                count.GetComponent<UISprite>().enabled = false;
            }
            else if (c is PenguinAnim) ((PenguinAnim)c).spriteanim.mPrefix = "penguin";
            else if (c is GameManager) ((GameManager)c).diveAnimation.mPrefix = "dive";
            else if (c is BgObject && ((BgObject)c).effectAnim != null)
                ((BgObject)c).effectAnim.GetComponent<UISpriteAnimationCustom>().mPrefix = "splash";
        }

        static void Relay(GameObject from, GameObject to)
        {
            Wiring.Add<ClipEvents>(from).target = to;
        }
    }

    /// <summary>
    /// Stands in for the scene's event wiring where a clip plays on a child object but its event is
    /// handled by the parent's script (Combo.AnimationEnd, GameLife.Complete): passes the event on.
    /// </summary>
    public class ClipEvents : MonoBehaviour
    {
        public GameObject target;
        void Complete() { target.SendMessage("Complete"); }
        void AnimationEnd() { target.SendMessage("AnimationEnd"); }
    }
}

// The start's scene, the map's minimap (GuiMain reaches it through MiniMapConroller.Instance: it is the
// map's, not the in-game GUI's) and its content: the map's pictures in the real and the dream world
// (blank: the art is not there), and the tombs' cenotaph's marker, which the minimap shows once the fog
// of war round it is lifted.
using UnityEngine;
using UnityEngine.UI;

public static partial class FirstScene
{
    static void BuildMinimap(Map map)
    {
        // The minimap (masked in its corner; on M its picture moves to the big map), in the holder
        // that opening the big map shows; the blips' canvases and the hero's helper marks.
        GameObject root = Make("Minimap", typeof(RectTransform), typeof(Canvas));
        MiniMapConroller minimap = Part<MiniMapConroller>(Child(root, "map", typeof(RectTransform)), "minimap");
        minimap.gameObject.AddComponent<Image>();
        minimap.gameObject.AddComponent<Mask>();
        Refs(minimap, "parentMinimap", "parentBigMap", "cornerMapBg", "playerCanvas", "othersCanvas", "questCanvas",
            "playerHelper", "playerHelperBig");
        minimap.playerHelperBig.AddComponent<GuiToolTipObject>();
        minimap.minimapImg = Child(minimap.parentMinimap, "minimapImg", typeof(RectTransform));
        minimap.map = Child(minimap.minimapImg, "map", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        minimap.map.material = new Material(Shader.Find("UI/Default"));
        Refs(minimap.map.gameObject.AddComponent<MiniMap>(), "fogOfWar");
        // Its blip templates (a hero, an enemy, a marker), kept under an inactive holder.
        GameObject blips = Child(minimap.gameObject, "blips", typeof(RectTransform));
        blips.SetActive(false);
        minimap.player = Child(blips, "player", typeof(RectTransform), typeof(Image), typeof(MiniMapBlip));
        minimap.enemy = Child(blips, "enemy", typeof(RectTransform), typeof(Image), typeof(MiniMapBlip));
        minimap.quest = Child(blips, "quest", typeof(RectTransform), typeof(Image), typeof(MiniMapBlip));

        Texture2D blank = new Texture2D(1, 1);
        Game.MinimapPictures pictures = new Game.MinimapPictures();
        pictures.normal = Sprite.Create(blank, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        pictures.normal.name = "minimap";
        pictures.dream = Sprite.Create(blank, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        pictures.dream.name = "minimap_dream";
        map.game.minimapPictures.Add(pictures);

        cenotaph ceno = Object.FindObjectOfType<cenotaph>();
        if (ceno != null && ceno.minimapMarker == null)
        {
            ceno.minimapMarker = Child(ceno.gameObject, "minimap_marker", typeof(MiniMapMarker)).transform;
        }
    }
}

// The start's scene, the minimap's content: the map's pictures in the real and the dream world (blank:
// the art is not there), and the tombs' cenotaph's marker, which the minimap shows once the fog of
// war round it is lifted.
using UnityEngine;

public static partial class FirstScene
{
    static void BuildMinimap(Map map)
    {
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

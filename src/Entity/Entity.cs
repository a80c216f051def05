using System.Collections.Generic;

namespace Entity
{
    /// <summary>
    /// A card, drawn on its background image.
    /// </summary>
    public class Card
    {
        public Image Background;
    }

    /// <summary>
    /// A card with an image and a text, either of which may be empty, laid out by TypeAnchor.
    /// </summary>
    public class Media : Card
    {
        public Image Img = new Image();
        public Label Text = new Label();
        public string TypeAnchor;
    }

    public class Video : Card
    {
        public Image Preview;
        public string FileName;
    }

    public class Label
    {
        public string Description;
        public Targets TargetsAnchor = new Targets();
    }

    public class IconPoint
    {
        public string Type;
        public Position Position;
    }

    public class Matrix
    {
        public string Title;
        public List<LevelMatrix> Levels = new List<LevelMatrix>();
    }

    public class LevelMatrix : Level
    {
    }

    public class Scrollview
    {
        public List<Level> Levels = new List<Level>();
    }

    /// <summary>
    /// One episode of the menu, as body.json lists it.
    /// </summary>
    public class Episode
    {
        public string Title;
        public string Description;
        public string Cover;
        public string Asset;
        public string Idepisodio;
    }
}

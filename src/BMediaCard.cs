/*
 * Builds a media card on top of the base card. The base builder creates the card object and a
 * CMediaCard controller is added to it. Optional image and label widgets are built as its
 * children, and all of them are passed to the controller with an anchor type made from the entity.
 */
using UnityEngine;

public class BMediaCard : BCard {

    private Entity.Media media;
    private CMediaCard controller;

    /// <summary>
    /// When set, the UISprite on the card is disabled so no background is drawn.
    /// </summary>
    private bool disabledBackground;
	
	public BMediaCard(Entity.Media card, bool disableBackground = false): base(card)
    {
        media = card;
        disabledBackground = disableBackground;

    }

	public override GameObject CreatePrefab(GameObject parent, string name, int depth = 1, AnchorType anchorType=null)
    {
        
        GameObject _parent = base.CreatePrefab(parent, name, depth);
        controller = _parent.AddComponent<CMediaCard>();
        if(disabledBackground)
        {
            Debug.Log("DISABILITA SFONDO");
            controller.GetComponent<UISprite>().enabled = false;
        }
        UIWidget texture = null;
        UIWidget labelText = null;

        if (media.Img.Path != null)
        {
            if(media.Img.Caption !=null)
            {
                // The caption's bottom, left and right anchor targets are set to the base
                // controller's background before BImage is built from the same image entity.
                media.Img.Caption.TargetsAnchor.bottom = base.controller.background.gameObject;
                media.Img.Caption.TargetsAnchor.left = base.controller.background.gameObject;
                media.Img.Caption.TargetsAnchor.right = base.controller.background.gameObject;
            }
            
            Debug.Log(media.Img.Path);
            BImage bImage = new BImage(media.Img);
            // The image and label get depths 302 and 303, so the label is drawn above the image.
            texture = bImage.CreatePrefab(_parent, "Texture",302 ).GetComponent<UIWidget>();


        }

        if (media.Text.Description != null)
        {
            BLabel bLabel = new BLabel(media.Text);
            labelText = bLabel.CreatePrefab(_parent, "Label", 303).GetComponent<UIWidget>();
        }
        AnchorType a = AnchorType.Factory(media.TypeAnchor);

        // texture or labelText stays null when the entity has no image path or no description, and
        // the controller receives that null.
        controller.SetInfo(texture, labelText, depth, a);
        return prefab;

    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of dots under an episode, one a frame, the current one red. The dots are copies of dot,
/// laid out by the grid.
/// </summary>
[RequireComponent(typeof(UIGrid))]
public class NavigationDotEpisodio : MonoBehaviour
{
    public GameObject dot;

    private List<UIWidget> dots = new List<UIWidget>();

    public void SetDotGrid(int n)
    {
        while (dots.Count < n)
            dots.Add(NGUITools.AddChild(gameObject, dot).GetComponent<UIWidget>());
        for (int i = 0; i < dots.Count; i++)
            dots[i].gameObject.SetActive(i < n);
        GetComponent<UIGrid>().Reposition();
        ChangePosition(0);
    }

    public void ChangePosition(int index)
    {
        for (int i = 0; i < dots.Count; i++)
            dots[i].color = i == index ? Color.red : Color.white;
    }
}

using UnityEngine;

// What the news dialog shows.
public class DialogContent
{
    public Sprite image;
    public string titleText;
    public string discText;
    public int rareRate;
}

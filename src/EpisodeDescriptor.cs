/*
 * Sets up one episode page: its number sprite and the LevelDescriptor children bound to that
 * episode's levels, in order.
 */
using Assets.Scripts.Episodes;
using Assets.Scripts.Global.Levels;
using UnityEngine;

public class EpisodeDescriptor : MonoBehaviour
{
    [HideInInspector]
    public string title;
    private Episode episode;
    private int episodeNumber;

    void Start()
    {
        LevelDescriptor[] levelDescriptors = GetComponentsInChildren<LevelDescriptor>();
        // setEpisode must have been called before Start. Otherwise the page is left unchanged.
        if (episode != null)
        {
            //set episode number sprite
            Transform episodeText = transform.Find("title").Find("episode_number");
            // The number image is loaded from Resources at Sprites/ plus the episode number, and
            // wrapped in a sprite with a centred pivot.
            Texture2D tex = Resources.Load("Sprites/" + episodeNumber) as Texture2D;
            Sprite newSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            episodeText.gameObject.GetComponent<SpriteRenderer>().sprite = newSprite;
            
            //bind level descriptors with current episode
            for (int i = 0; i < levelDescriptors.Length; i++)
            {
                // Children beyond the episode's level count stay unbound. Levels beyond the child
                // count are not shown.
                if (i < episode.Levels.Count)
                {
                    levelDescriptors[i].setLevel(episode.Levels[i]);
                }
            }
        }
    }

    /// <summary>
    /// Only stores the values. They take effect in Start.
    /// </summary>
    public void setEpisode(Episode episode, int episodeNumber)
    {
        this.episode = episode;
        this.episodeNumber = episodeNumber;
    }
}

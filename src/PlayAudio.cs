/*
 * Asks the SoundManager singleton to play audioName at volume vol on Start.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour
{
    public AudioName audioName;
    public float vol=1;
    private void Start()
    {
        Singleton<SoundManager>.Instance.PlayAudio(audioName.ToString(), false,vol);
    }
}

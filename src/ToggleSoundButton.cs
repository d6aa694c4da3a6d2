/*
 * Toggles SFX and music together and shows the off icon only when both are muted.
 */
using Valtanix.Audio;
using UnityEngine;
using UnityEngine.UI;
using AudioType = Valtanix.Audio.AudioType;

[AddComponentMenu("Valtanix/GUI/ToggleSoundButton")]
public class ToggleSoundButton : ButtonTemplate
{
    public Image soundIconImage;
    public Sprite soundOnIcon;
    public Sprite soundOffIcon;
    
    private void Awake()
    {
        base.Awake();
        SetSound(Core.Audio.IsMuted(AudioType.Sfx) && Core.Audio.IsMuted(AudioType.Music));
    }

    public void ToggleSound()
    {
        // If either channel is unmuted, SFX is muted; if both are muted, SFX is unmuted.
        Core.Audio.SetMute(!Core.Audio.IsMuted(AudioType.Sfx) || !Core.Audio.IsMuted(AudioType.Music), AudioType.Sfx, 0);
        // Music copies the SFX state just set, which brings the two channels back into step.
        Core.Audio.SetMute(Core.Audio.IsMuted(AudioType.Sfx), AudioType.Music, 0);

        SetSound(Core.Audio.IsMuted(AudioType.Sfx) && Core.Audio.IsMuted(AudioType.Music));

        if (!Core.Audio.IsMuted(AudioType.Music))
        {
            // Unmuting music also resets its volume to full.
            Core.Audio.SetVolume(1, AudioType.Music);
        }

        Core.Audio.Play("Button");
    }

    private void SetSound(bool isMute)
    {
        soundIconImage.sprite = (isMute)?soundOffIcon:soundOnIcon;
    }
}

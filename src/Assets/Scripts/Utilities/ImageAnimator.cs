/*
 * Plays frame-by-frame sprite animations on a UI Image. Named clips live in Animations. Play and
 * ForcePlay pick a clip by name, show its start frame and start the PlayAnimation coroutine. That
 * coroutine advances frames by elapsed time through NextFrame and clears CurrentAnimation when a
 * non-looping clip reaches its last frame. OnEnable starts InitAnimation, and FlipTo mirrors the
 * object horizontally through localScale, which GetFacing reads back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ImageAnimator : MonoBehaviour
{
    [System.Serializable]
    public class Animation
    {
        public string Name;

        public Sprite[] Frames;
        /// <summary>
        /// The coroutine waits 1/FPS seconds per frame, so 4 gives 0.25 s.
        /// </summary>
        public float FPS = 4;
    }

    [Header("Sprites")]
    public Image Image;

    public Animation[] Animations;
    public string InitAnimation;
    /// <summary>
    /// Loop setting used for InitAnimation on enable; Loop holds the setting of the clip now
    /// playing.
    /// </summary>
    public bool LoopAnimation = true;

    public bool Playing { get; private set; }
    public Animation CurrentAnimation { get; private set; }
    public int CurrentFrame { get; private set; }
    public bool Loop { get; private set; }

    void Awake()
    {
        if (Image == null)
        {
            Debug.LogError("no sprite!");
        }
    }

    void OnEnable()
    {
        if (InitAnimation != string.Empty)
        {
            Play(InitAnimation, LoopAnimation);
        }
    }

    /// <summary>
    /// Clearing CurrentAnimation lets OnEnable restart InitAnimation, since Play ignores a request
    /// for the clip that is already current.
    /// </summary>
    void OnDisable()
    {
        Playing = false;
        CurrentAnimation = null;
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Does nothing when the named clip is already current, so calling it repeatedly does not
    /// restart playback.
    /// </summary>
    public void Play(string name, bool loop = true, int startFrame = 0)
    {
        Animation animation = GetAnimation(name);

        if (animation != null)
        {
            if (animation != CurrentAnimation)
            {
                ForcePlay(name, loop, startFrame);
            }
        }
        else
        {
            Debug.LogWarning("could not find animation: " + name);
        }
    }

    public void ForcePlay(string name, bool loop = true, int startFrame = 0)
    {
        Animation animation = GetAnimation(name);

        if (animation != null)
        {
            this.Loop = loop;
            CurrentAnimation = animation;
            Playing = true;
            // The start frame wraps, so 10 on a 4-frame clip starts at frame 2; an empty Frames
            // array throws here.
            CurrentFrame = startFrame % animation.Frames.Length;
            Image.sprite = animation.Frames[CurrentFrame];
			Image.SetNativeSize();

            // Stops the previous clip's coroutine so that only one coroutine drives the Image.
            StopAllCoroutines();
            StartCoroutine(PlayAnimation(CurrentAnimation));
        }
    }

    /// <summary>
    /// If the current clip is one of otherNames, the first Play switches at the current frame
    /// index, and the final Play then sees the same clip and ignores wantFrame. Otherwise the clip
    /// starts at wantFrame.
    /// </summary>
    public void SlipPlay(string name, int wantFrame, params string[] otherNames)
    {
        for (int index = 0; index < otherNames.Length; ++index)
        {
            if (CurrentAnimation != null && CurrentAnimation.Name == otherNames[index])
            {
                Play(name, true, CurrentFrame);
                break;
            }
        }

        Play(name, true, wantFrame);
    }

    public bool IsPlaying(string name)
    {
        if (CurrentAnimation != null && CurrentAnimation.Name == name)
            return true;
        return false;
    }

    public Animation GetAnimation(string name)
    {
        foreach (Animation animation in Animations)
        {
            if (animation.Name == name)
            {
                return animation;
            }
        }

        return null;
    }

    IEnumerator PlayAnimation(Animation animation)
    {
        float timer = 0;
        float delay = (1 / animation.FPS);

        // A non-looping clip ends once its last frame is shown; a looping clip runs until it is
        // stopped or replaced.
        while (this.Loop || this.CurrentFrame < animation.Frames.Length - 1)
        {
            while (timer < delay)
            {
                timer += Time.deltaTime;
                yield return 0.01f;
            }

            // Uses up whole delays, so a long frame skips frames: with a delay of 0.25 and a timer
            // of 0.6, two frames advance and 0.1 carries over.
            while (timer >= delay)
            {
                timer -= delay;
                NextFrame(animation);
            } 

			Image.sprite = animation.Frames[CurrentFrame];
			Image.SetNativeSize();
        } 

        CurrentAnimation = null;
        Playing = false;
    }

    void NextFrame(Animation animation)
    {
        CurrentFrame++;
        if (CurrentFrame >= animation.Frames.Length)
        {
            if (Loop)
            {
                CurrentFrame = 0;
            }
            else
            {
                // Without looping, the clip holds on its last frame, which ends the outer loop.
                CurrentFrame = (animation.Frames.Length - 1);
            }
        }
    }

    public int GetFacing()
    {
        // Gives -1 when mirrored and 1 otherwise, including a zero scale, because Mathf.Sign
        // returns 1 for zero.
        return (int)Mathf.Sign(this.transform.localScale.x);
    }

    public void FlipTo(float dir)
    {
        if (dir < 0)
        {
            // Overwrites the whole localScale, so any other scale on this transform is reset to 1.
            this.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            this.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public void FlipTo(Vector3 position)
    {
        // Faces toward the target's x position; a target straight above or below counts as to the
        // right.
        float dir = position.x - this.transform.position.x;

        if (dir < 0)
        {
            this.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            this.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}

/*
 * Plays layered sprite animations for a character: the Inspector lists each animation as
 * frame-name arrays, which are resolved into sprites from the ViewManager's CharacterAtlas and
 * cached by name. Awake builds that cache before OnEnable starts InitAnimation. Play and ForcePlay
 * set the first frame on each renderer at once, then hand off to a single PlayAnimation coroutine
 * that steps CurrentFrame on a timer. When a non-looping animation ends, the coroutine either
 * clears CurrentAnimation or starts NextAnimation. AssignCharacter rebuilds the cached sprites in
 * place when the character changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Melsatra;
using ZALNOLOR;
using ZALNOLOR.Managers;

public class CharacterAnimator : MonoBehaviour
{
    /// <summary>
    /// Inspector-side description of one animation; each frame entry is a sprite name in the
    /// character atlas, and head and body names may contain the "[ID]" placeholder.
    /// </summary>
    [System.Serializable]
    public class AnimationInfo
    {
        public string Name;
        public string[] HeadFrames;
        public string[] AccessoryFrames;
        public string[] BodyFrames;
        public string[] BgFrames;
        public float FPS = 4;
    }

    /// <summary>
    /// Resolved form of AnimationInfo, with one sprite array per layer; all layers are indexed by
    /// the same CurrentFrame.
    /// </summary>
    public class Animation
    {
        public string Name;
        public Sprite[] HeadFrames;
        public Sprite[] AccessoryFrames;
        public Sprite[] BodyFrames;
        public Sprite[] BgFrames;
        public float FPS = 4;
    }

    public int CharacterId;

    [Header("Sprites")]
    public SpriteRenderer HeadSprite;
    public SpriteRenderer AccessorySprite;
    public SpriteRenderer BodySprite;
    public SpriteRenderer BgSprite;

    public AnimationInfo[] Animations;
    public string InitAnimation;

    public bool DisableAnimation;

    /// <summary>
    /// Resolved animations keyed by AnimationInfo.Name; the entries are created once and then
    /// refilled in place.
    /// </summary>
    public Dictionary<string, Animation> _animationDictionary = new Dictionary<string, Animation>();

    public string Body { get; set; }
    public Animation CurrentAnimation { get; private set; }
    public string NextAnimation { get; set; }
    public int CurrentFrame { get; private set; }
    public bool Playing { get; private set; }
    public bool Loop { get; private set; }

    /// <summary>
    /// Divides the frame delay, so 2 plays twice as fast.
    /// </summary>
    public float FPSMultiplier = 1;

    ViewManager _ViewManager;
    public ViewManager ViewManager
    {
        get
        {
            // Fetched once through SC.Resolve and cached; later reads reuse the field while it is
            // non-null.
            if (_ViewManager == null)
            {
                _ViewManager = SC.Resolve<ViewManager>();
            }

            return _ViewManager;
        }
    }

    void Awake()
    {
        if (!HeadSprite)
        {
            Debug.LogError("no head sprite!");
        }

        if (!BodySprite)
        {
            Debug.LogError("no body sprite!");
        }

        // Runs before OnEnable, so the dictionary is filled before InitAnimation is looked up.
        UpdateAnimationDictionary(CharacterId, this.Body);
    }

    void OnEnable()
    {
        if(InitAnimation != string.Empty)
        {
            Play(InitAnimation, true);
        }
    }

    void OnDisable()
    {
        Playing = false;
        // Clearing CurrentAnimation lets the next OnEnable call to Play start InitAnimation again
        // instead of skipping it as already current.
        CurrentAnimation = null;
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    public void UpdateAnimationDictionary(int characterId = 0, string body = "")
    {
        if(AccessorySprite != null)
        {
            if (characterId == 4021)
            {
                AccessorySprite.transform.localPosition = new Vector3(-0.03f, 0.119f, 0);
            }
            else
            {
                AccessorySprite.transform.localPosition = new Vector3(0, 0.119f, 0);
            }
        }
        
        this.CharacterId = characterId;
        this.Body = body;

        foreach (AnimationInfo animationInfo in Animations)
        {
            Animation animation = null;

            // Existing entries are reused, so their arrays keep the lengths they got on first
            // build and only the sprites are replaced.
            if (_animationDictionary.ContainsKey(animationInfo.Name))
            {
                animation = _animationDictionary[animationInfo.Name];
            }
            else
            {
                animation = new Animation()
                {
                    Name = animationInfo.Name,
                    FPS = animationInfo.FPS,
                    HeadFrames = new Sprite[animationInfo.HeadFrames.Length],
                    AccessoryFrames = new Sprite[animationInfo.AccessoryFrames.Length],
                    BodyFrames = new Sprite[animationInfo.BodyFrames.Length],
                    BgFrames = new Sprite[animationInfo.BgFrames.Length]
                };

                _animationDictionary.Add(animationInfo.Name, animation);
            }

            int index = 0;
            for (; index < animationInfo.HeadFrames.Length; index++)
            {
                // With a positive id, "[ID]" is replaced by the id, so "head_[ID]_0" with id 12
                // becomes "head_12_0"; with id 0 or below, names are used unchanged.
                if (CharacterId > 0)
                {
                    animation.HeadFrames[index] = ViewManager.CharacterAtlas.GetSprite(animationInfo.HeadFrames[index].Replace("[ID]", CharacterId.ToString()));
                }
                else
                {
                    animation.HeadFrames[index] = ViewManager.CharacterAtlas.GetSprite(animationInfo.HeadFrames[index]);
                }
            }

            index = 0;
            for (; index < animationInfo.BodyFrames.Length; index++)
            {
                if (CharacterId > 0)
                {
                    // Body frames use Body in place of the id when Body is non-empty, so id 12
                    // with Body "7b" turns "body_[ID]_0" into "body_7b_0".
                    animation.BodyFrames[index] = ViewManager.CharacterAtlas.GetSprite(animationInfo.BodyFrames[index].Replace("[ID]", !string.IsNullOrEmpty(Body) ? Body : CharacterId.ToString()));
                }
                else
                {
                    animation.BodyFrames[index] = ViewManager.CharacterAtlas.GetSprite(animationInfo.BodyFrames[index]);
                }
            }

            index = 0;
            // Accessory and background names get no substitution and resolve the same for every
            // character.
            for (; index < animationInfo.AccessoryFrames.Length; index++)
            {
                animation.AccessoryFrames[index] = ViewManager.CharacterAtlas.GetSprite(animationInfo.AccessoryFrames[index]);
            }

            index = 0;
            for (; index < animationInfo.BgFrames.Length; index++)
            {
                animation.BgFrames[index] = ViewManager.CharacterAtlas.GetSprite(animationInfo.BgFrames[index]);
            }
        }
    }

    public void AssignCharacter(int characterId, string body = "")
    {
        UpdateAnimationDictionary(characterId, body);

        // The coroutine only changes sprites when a frame advances, so the head and body of the
        // current frame are swapped here to show the new character at once.
        if(CurrentAnimation != null)
        {
            HeadSprite.sprite = _animationDictionary[CurrentAnimation.Name].HeadFrames[CurrentFrame];
            BodySprite.sprite = _animationDictionary[CurrentAnimation.Name].BodyFrames[CurrentFrame];
        }
    }

    public void Play(string name, bool loop = true, int startFrame = 0, string nextAnimation = "")
    {
        // Requesting the animation that is already current does nothing, so calling this every
        // frame does not restart it.
        if (CurrentAnimation == null || CurrentAnimation.Name != name)
        {
            this.NextAnimation = nextAnimation;
            ForcePlay(name, loop, startFrame);
        }
    }
    
    public void ForcePlay(string name, bool loop = true, int startFrame = 0)
    {
        Animation animation = GetAnimation(name);

        // Body, accessory and background arrays are indexed by the same frame as the head, so they
        // need at least as many frames as HeadFrames.
        if (animation != null)
        {
            this.Loop = loop;
            CurrentAnimation = animation;
            Playing = true;
            CurrentFrame = startFrame;

            // The start frame is shown immediately rather than after the first frame delay.
            HeadSprite.sprite = _animationDictionary[CurrentAnimation.Name].HeadFrames[CurrentFrame];
            BodySprite.sprite = _animationDictionary[CurrentAnimation.Name].BodyFrames[CurrentFrame];

            if( name == "KneeFail")
            {
                HeadSprite.transform.localPosition = Vector3.zero;
            }
            else
            {
                HeadSprite.transform.localPosition = new Vector3(0, 0.12f, 0);
            }
            
            if (AccessorySprite != null)
            {
                // The accessory and background layers are hidden when the animation has no frames
                // for them or DisableAnimation is set.
                if (animation.AccessoryFrames.Length > 0 && !DisableAnimation)
                {
                    AccessorySprite.gameObject.SetActive(true);
                    AccessorySprite.sprite = _animationDictionary[CurrentAnimation.Name].AccessoryFrames[CurrentFrame];
                }
                else
                {
                    AccessorySprite.gameObject.SetActive(false);
                }
            }

            if(BgSprite != null)
            {
                if(animation.BgFrames.Length > 0 && !DisableAnimation)
                {
                    BgSprite.gameObject.SetActive(true);
                    BgSprite.sprite = _animationDictionary[CurrentAnimation.Name].BgFrames[CurrentFrame];
                }
                else
                {
                    BgSprite.gameObject.SetActive(false);
                }
            }
            
            // Stopping the previous coroutine leaves exactly one PlayAnimation writing to the
            // renderers.
            StopAllCoroutines();
            StartCoroutine(PlayAnimation(CurrentAnimation));
        }
        else
        {
            Debug.LogWarning("can't find animation " + name);
        }
    }

    public void SlipPlay(string name, int wantFrame, params string[] otherNames)
    {
        // If one of otherNames is current, name starts from the current frame to continue the
        // motion; the final Play then has no effect because name is already current, so wantFrame
        // is used only when no match was found.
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
        if (_animationDictionary.ContainsKey(name))
        {
            return _animationDictionary[name];
        }

        return null;
    }

    IEnumerator PlayAnimation(Animation animation)
    {
        float timer = 0;
        // With FPS 4 the delay is 0.25 s; with FPSMultiplier 2 a frame advances every 0.125 s.
        float delay = (1 / animation.FPS);

        // A non-looping animation ends once it reaches its last head frame, such as frame 4 of 5.
        while (this.Loop || this.CurrentFrame < animation.HeadFrames.Length - 1)
        {
            while (timer < delay / FPSMultiplier)
            {
                // While DisableAnimation is set, the coroutine waits here frame after frame
                // without advancing the timer.
                while (DisableAnimation)
                {
                    yield return 0.05f;
                }

                timer += Time.deltaTime;
                yield return 0.01f;
            }

            // Catches up on long frames: a timer of 0.3 s against a 0.125 s step advances two
            // frames and keeps 0.05 s.
            while (timer >= delay / FPSMultiplier)
            {
                while (DisableAnimation)
                {
                    yield return 0.05f;
                }

                timer -= (delay / FPSMultiplier);
                NextFrame(animation);
            }

            HeadSprite.sprite = _animationDictionary[CurrentAnimation.Name].HeadFrames[CurrentFrame];
            BodySprite.sprite = _animationDictionary[CurrentAnimation.Name].BodyFrames[CurrentFrame];

            if(BgSprite != null && _animationDictionary[CurrentAnimation.Name].BgFrames.Length > 0)
            {
                BgSprite.sprite = _animationDictionary[CurrentAnimation.Name].BgFrames[CurrentFrame];
            }

            if (AccessorySprite != null && _animationDictionary[CurrentAnimation.Name].AccessoryFrames.Length > 0)
            {
                AccessorySprite.sprite = _animationDictionary[CurrentAnimation.Name].AccessoryFrames[CurrentFrame];
            }
        }

        // Once the animation ends, CurrentAnimation is cleared, or else NextAnimation starts as a
        // looping animation.
        if (this.NextAnimation == string.Empty)
        {
            CurrentAnimation = null;
        }
        else
        {
            Play(this.NextAnimation);
        }
    }

    void NextFrame(Animation animation)
    {
        CurrentFrame++;
        // Past the end, a looping animation wraps to 0 and a non-looping one holds its last frame.
        if (CurrentFrame >= animation.HeadFrames.Length)
        {
            if (Loop)
            {
                CurrentFrame = 0;
            }
            else
            {
                CurrentFrame = (animation.HeadFrames.Length - 1);
            }
        }
    }

    public void FlipTo(float dir)
    {
        // A negative direction mirrors the object through a local x scale of -1; zero counts as
        // facing right.
        if (dir < 0)
        {
            this.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            this.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public void FlipTo(Vector3 position)
    {
        // Uses the world x offset of the target from this object.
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

// The CharacterAnimator under the name that UpdateCharacterImage (the character preview tool) looks it up by.
public class TestCharacterAnimator : CharacterAnimator
{
}

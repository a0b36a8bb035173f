/*
 * Exit point that ends the game through the director. Interaction is allowed only when the
 * director says the game can finish, and the hint text shows the count of remaining wishes.
 */
namespace Game.Gameplay
{
    /// <summary>
    /// Positive end for world
    /// </summary>
    public class ExitInteractiveObject : InteractiveObject
    {
        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);
            GameplayDirector.FinishGame(this);
        }

        protected override bool OnCanInteract(Agent agent)
        {
            return GameplayDirector.CanFinishGame();
        }

        protected override string GetHintText()
        {
            return GameplayDirector.GetRemainingWishes().ToString();
        }
    }
}

/*
 * Extends the core user model with two fields and a Zenject factory for making instances.
 */
using Zenject;

namespace Zaltanix.Zombies.Model.User
{
    public class UserModel : zaltanix.corebase.user.UserModel
    {
        public class Factory : Factory<UserModel> { }
        public bool freeBuilderClaimed;
        public int tutorialFinishTime = -1;
    }
}

/*
 * Returns a new Form1 as the IUserManager on each call.
 */
namespace Main {
    public class UserManagerFactory {
        public static IUserManager CreateUserManager()
        {
            return new Form1();
        }
    }
}

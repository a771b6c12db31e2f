namespace Main {
    /// <summary>
    /// The main form as UserManagerFactory hands it out.
    /// </summary>
    public interface IUserManager {
    }
}

/*
 * User permission levels, numbered from Administrator upward to NoAccess.
 */
namespace ADMIN
{
    public enum uprawnienia
    {
        Administrator = 0,
        AdvancedUser = 0x1,
        User = 0x2,
        LimitedUser = 0x3,
        Guest = 0x4,
        NoAccess = 0x29A
    }
}

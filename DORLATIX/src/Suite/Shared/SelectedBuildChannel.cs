namespace DORLATIX.Suite.Shared
{
}

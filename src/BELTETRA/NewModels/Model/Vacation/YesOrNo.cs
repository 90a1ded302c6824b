/*
 * Gives names to the 1 and 2 codes used for yes/no flags.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    public enum YesOrNo
    {
        Yes = 1,
        No = 2
    }
}

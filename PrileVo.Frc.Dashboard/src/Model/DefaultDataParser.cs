/*
 * Declares an internal DefaultDataParser class that has no members.
 */
using PrileVo.Frc.Dashboard.Clients;

namespace PrileVo.Frc.Dashboard.Model
{
    class DefaultDataParser
    {
    }
}

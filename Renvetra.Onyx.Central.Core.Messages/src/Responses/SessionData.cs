/*
 * Declares a response class with no members, so it carries no fields.
 */
namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class SessionData
    {
    }
}

/*
 * Prayer definition lookup by id; PrayerService uses it when activating prayers.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IPrayerDefinitionRepository
{
    PrayerDef? GetById(string prayerId);
}

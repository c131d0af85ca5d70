using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

/// <summary>
/// Indexes <see cref="ContentDatabase.Prayers"/> by Id; a duplicate Id makes ToDictionary throw at
/// construction.
/// </summary>
public sealed class PrayerDefinitionRepository : IPrayerDefinitionRepository
{
    private readonly Dictionary<string, PrayerDef> _index =
        ContentDatabase.Prayers.ToDictionary(p => p.Id);

    public PrayerDef? GetById(string prayerId) => _index.GetValueOrDefault(prayerId);
}

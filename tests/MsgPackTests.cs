/*
 * Checks MsgPack's ReflectionCache. Lookup builds one entry per type, mapping each member's name
 * to its FieldInfo. It keeps handing back that same entry until RemoveCache or Clear drops it,
 * after which the next Lookup builds a new one.
 */
using MsgPack;
using Xunit;

public class MsgPackTests
{
	class Sample
	{
		public int Plain;
		public string Name { get; set; }
	}

	[Fact]
	public void LookupMapsFieldsByNameAndAutoPropertiesByPropertyName()
	{
		ReflectionCache.Clear();
		ReflectionCacheEntry entry = ReflectionCache.Lookup(typeof(Sample));

		Assert.Equal(2, entry.FieldMap.Count);
		Assert.Equal("Plain", entry.FieldMap["Plain"].Name);
		// An auto-property is keyed by its property name but maps to the backing field the C#
		// language creates for it.
		Assert.Equal("<Name>k__BackingField", entry.FieldMap["Name"].Name);
		Assert.Same(entry, ReflectionCache.Lookup(typeof(Sample)));
	}

	[Fact]
	public void RemoveCacheAndClearMakeTheNextLookupBuildANewEntry()
	{
		ReflectionCacheEntry first = ReflectionCache.Lookup(typeof(Sample));
		ReflectionCache.RemoveCache(typeof(Sample));
		ReflectionCacheEntry second = ReflectionCache.Lookup(typeof(Sample));
		Assert.NotSame(first, second);

		ReflectionCache.Clear();
		Assert.NotSame(second, ReflectionCache.Lookup(typeof(Sample)));
	}
}

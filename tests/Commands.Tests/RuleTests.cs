using System;
using System.Collections.Generic;
using Commands;
using Xunit;

namespace Commands.Tests;

public class VersionRuleTests
{
    [Fact]
    public void Build_ParsesThreeNumbers_AndUnparsableIsEmpty()
    {
        var v = Version.Build("v1.22.333-beta");
        Assert.Equal("1.22.333", v.GetVersion());
        Assert.True(Version.Build("not a version").IsEmpty());
    }

    [Fact]
    public void Less_OrdersMajorMinorBuild_AndEqualIsNotLess()
    {
        Assert.True(Version.Less("1.2.10", "1.3.0"));
        Assert.True(Version.Less("1.9.9", "2.0.0"));
        Assert.True(Version.Less("1.2.3", "1.2.4"));
        Assert.False(Version.Less("1.2.3", "1.2.3"));
        Assert.False(Version.Less("2.0.0", "1.9.9"));
        Assert.True(Version.Less("garbage", "0.0.1"));
    }
}

public class LicenseRuleTests
{
    [Fact]
    public void Upgrade_TakesFirstThenLongerOrInfinite_AndIgnoresOtherObjects()
    {
        var l = new License();
        Assert.True(l.Upgrade(new License(3, false, DateTime.UtcNow.AddDays(10))));
        Assert.False(l.Upgrade(new License(4, true, DateTime.MinValue)));
        Assert.False(l.Upgrade(new License(3, false, DateTime.UtcNow.AddDays(5))));
        Assert.True(l.Upgrade(new License(3, false, DateTime.UtcNow.AddDays(40))));
        Assert.True(l.Upgrade(new License(3, true, DateTime.MinValue)));
        Assert.True(l.Infinite);
        Assert.False(l.Upgrade(new License(3, false, DateTime.UtcNow.AddDays(400))));
    }

    [Fact]
    public void TypeAndExpired_FollowTheDates()
    {
        Assert.Equal(LicenseType.Month, new License(1, false, DateTime.Today.AddDays(20)).Type);
        Assert.Equal(LicenseType.Year, new License(1, false, DateTime.Today.AddDays(31)).Type);
        Assert.Equal(LicenseType.None, new License(1, false, DateTime.Today.AddDays(-1)).Type);
        Assert.Equal(LicenseType.Infinite, new License(1, true, DateTime.MinValue).Type);
        Assert.True(new License(1, false, DateTime.UtcNow.AddDays(-1)).Expired);
        Assert.False(new License(1, true, DateTime.MinValue).Expired);
    }
}

public class AircraftRuleTests
{
    static Aircraft Make()
    {
        var a = new Aircraft(3, "DORMELIA A3", true, 10000);
        a.SuitableSims.Add(new Sim(2, "MSFS 2024"));
        return a;
    }

    [Fact]
    public void ApplyLicense_TakesAircraftOrFamilyLicence_AndLicensedFollowsIt()
    {
        var a = Make();
        Assert.False(a.Licensed);
        Assert.False(a.ApplyLicense(new List<License> { new License(7, true, DateTime.MinValue) }));
        Assert.True(a.ApplyLicense(new List<License> { new License(10000, false, DateTime.UtcNow.AddDays(3)) }));
        Assert.True(a.Licensed);
        Assert.True(a.ApplyLicense(new List<License>(), dropOldLicense: true) == false && !a.Licensed);
        Assert.True(a.ApplyLicense(new License(3, true, DateTime.MinValue)));
        Assert.True(a.Licensed);
    }

    [Fact]
    public void Clone_OnlyForASuitableSim_SharingTheLicence()
    {
        var a = Make();
        Assert.Null(a.Clone(SimType.MSFS2020));
        var copy = a.Clone(SimType.MSFS2024);
        Assert.Equal(SimType.MSFS2024, copy.Type);
        a.ApplyLicense(new License(3, true, DateTime.MinValue));
        Assert.True(copy.Licensed);
    }

    [Fact]
    public void FamilyPriceAndObjectType()
    {
        var f = new AircraftFamily(10000, "A3XX", "a3xx", "DORMELIA A3XX", 10, 90, 200);
        Assert.Equal(new[] { 10, 90, 200, -1 }, new[] { f.Price(LicenseType.Month), f.Price(LicenseType.Year), f.Price(LicenseType.Infinite), f.Price(LicenseType.None) });
        Assert.Equal(ObjectType.Family, ObjectLicenses.GetType(10000));
        Assert.Equal(ObjectType.Aircraft, ObjectLicenses.GetType(9999));
    }
}

/*
 * Declares a contract for deciding whether a banner shows, plus an extension that flips the
 * argument order of Type.IsInstanceOfType.
 */
using System;
using System.Reflection;
using System.Windows;

namespace Common.Tools
{
    public interface IBannerEmergenceDeterminator
    {
        bool ShouldAppear();
        event EventHandler StateUpdated;
    }

}

namespace Common.Services
{
    internal static class ObjectExtensions
    {
	    public static bool IsInstanceOfType(this object obj, Type type)
	    {
            return type.IsInstanceOfType(obj);
	    }
    }
}

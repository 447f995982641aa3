#define CODE_ANALYSIS

using System;

#if CODE_ANALYSIS
using Diagnostics = System.Diagnostics;
using CodeAnalysis = System.Diagnostics.CodeAnalysis;
#endif

internal sealed partial class ResourceReleaser : IDisposable
{
    #if CODE_ANALYSIS
    [CodeAnalysis::SuppressMessage("Microsoft.CodeQuality.Analyzers", "CA1063:CallSystemIDisposableDispose")]
    #endif
    ~ResourceReleaser()
    {
        Tracer.Write(MessageLookup.Get(546214869));
        Release(false);
        Tracer.Write(MessageLookup.Get(546214808));
    }

    #if CODE_ANALYSIS
    [CodeAnalysis::SuppressMessage("Microsoft.CodeQuality.Analyzers", "CA1063:CallSystemIDisposableDispose")]
    #endif
    public void Dispose()
    {
        Tracer.Write(MessageLookup.Get(546214829));
        Release(true);
        GC.SuppressFinalize(this);
    }
}

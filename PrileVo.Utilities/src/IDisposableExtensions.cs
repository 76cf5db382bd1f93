/*
 * Lets callers dispose a possibly null reference without a separate check.
 */
namespace PrileVo.Utilities
{
  using System;

  public static class IDisposableExtensions
  {
    public static void DisposeIfNotNull(this IDisposable obj)
    {
      if (obj != null)
        obj.Dispose();
    }
  }
}

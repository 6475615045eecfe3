/*
 * Reports whether a boost is active, passing the remaining time back through an out parameter, and
 * raises an event that carries the new active flag.
 */
using System;

namespace PWD
{
  public interface IBoostManager
  {
    event Action<bool> OnActiveChangeEvent;
    bool IsBoostActive(out TimeSpan remaining);
    bool AcquireCardResource(PlayerResource resource, CurrencyAction currencyAction);
  }
}

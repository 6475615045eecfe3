/*
 * Offer states numbered implicitly from NoActive at 0 to NewActive at 5, with NewActive declared
 * last.
 */
namespace PWD
{
  public enum ContextOfferStatus
  {
    NoActive,
    CanActive,
    Active,
    Bought,
    Off,
    NewActive
  }
}

/*
 * A UIWindow subclass adding nothing, so it opens and closes as the base.
 */
namespace Politics {
public class UIOverlay : UIWindow {}
}

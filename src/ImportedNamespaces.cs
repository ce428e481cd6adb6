/*
 * Namespaces of the game's own that files import while nothing of them is used.
 */
namespace local { }
namespace GoIntoUIEffectInternal { }

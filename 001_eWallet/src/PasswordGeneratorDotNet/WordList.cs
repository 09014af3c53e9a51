/*
 * The small list of plain English words the memory aids are built from: everyday words of three
 * to eight lower-case letters, loaded once on first use.
 */
using System;

namespace PasswordGeneratorDotNet
{
	internal static class WordList
	{
		/// <summary>
		/// One space-separated string of words. The Words getter splits it on spaces, so a new word
		/// only needs a space on each side. Each concatenated piece ends in a space so that its
		/// last word and the next piece's first word stay apart.
		/// </summary>
		private const string AllWords =
			"able acorn actor adult agent alarm album alley amber angle ankle apple april apron arch arena arrow " +
			"aspen atlas attic aunt autumn award badge bagel baker bamboo banana band banjo barn basin basket beach " +
			"beacon bean bear beaver bell belt bench berry bike birch bird blanket blaze bloom blue board boat " +
			"bonus book boot bottle brave bread breeze brick bridge bright brook broom brush bucket buffalo bugle " +
			"butter button cabin cable cactus cake calm camel camera camp candle canoe canvas canyon captain card " +
			"carpet carrot castle cedar cello chain chair chalk cherry chess chief cider circle city clay cliff " +
			"clock cloud clover coast cobalt cocoa coffee comet copper coral cotton cousin cowboy crane crayon " +
			"creek cricket crown crystal cube cup curtain daisy dancer delta desert desk diamond dinner dolphin " +
			"donkey door dragon dream drum duck eagle earth easel echo elbow elder ember engine falcon farm " +
			"feather fence fern field fig finch fire flag flame flute focus forest fossil fox frame frost fruit " +
			"galaxy garden garlic gate gem giant ginger glacier glass globe glove goat gold grape grass gravel " +
			"green guitar hammer harbor harp hat hazel heart hedge helmet hero hill honey horizon horse hotel " +
			"house igloo iron island ivory jacket jade jaguar jam jar jazz jelly jewel jungle kayak kettle key " +
			"kite kitten koala ladder lake lamp lantern laser lava lemon letter lily lime linen lion lizard " +
			"lobster locket lotus lunar magnet mango maple marble market meadow melon metal meteor mint mirror " +
			"mitten monkey moon moose morning mosaic moss motor mountain mouse muffin museum music nectar needle " +
			"nest nickel night noodle north novel nutmeg oak oasis ocean olive onion opal orange orbit orchid " +
			"otter owl oyster paddle palace palm panda paper parade parrot pasta peach peanut pearl pebble " +
			"pelican pencil pepper piano picnic pigeon pillow pilot pine pirate planet plum pocket poem polar " +
			"pony poppy potato prism pumpkin puppy puzzle quail queen quiet quilt rabbit radar radio rain " +
			"rainbow raven ribbon river robin rocket rose ruby saddle sail salmon sand sapphire saturn scarf " +
			"school season seed shadow shell ship silver sketch sky sled slope snow soap socks sofa solar " +
			"sparrow spice spider spoon spring square squid stable star station stone storm straw stream " +
			"sugar summer sun sunset swan sweater table tiger timber toast tomato topaz torch tower tractor " +
			"trail train tree tulip tunnel turtle twig umbrella valley velvet violet violin volcano wagon " +
			"walnut water wave whale wheat wheel willow window winter wizard wolf wood wool yacht yarn yellow " +
			"zebra zenith zipper";

		/// <summary>
		/// Null until Words is first read. After that it holds the split array, and every later
		/// read returns that same instance.
		/// </summary>
		private static string[] words;

		/// <summary>
		/// The words, in no particular order.
		/// </summary>
		internal static string[] Words
		{
			get
			{
				// The first read builds the array. Later reads skip straight to the return.
				if (words == null)
				{
					// RemoveEmptyEntries drops the empty pieces a doubled space would leave. For
					// example, "oak  owl" gives two words, not three. The array keeps the words in
					// the order they appear in the string.
					words = AllWords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				}

				return words;
			}
		}
	}
}

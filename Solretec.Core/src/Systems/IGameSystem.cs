/*
 * Contract for a system that updates one player, given the current time.
 */
using System;

namespace Solretec.Core.Systems
{
    using Solretec.Core.PlayerModel;
	public interface IGameSystem
	{
		void Tick(Player player, DateTime now);
	}
}

/*
 * Advances every active enemy by one frame, then spawns new ones from the scroll table. A switch
 * on the enemy type in column 0 of ms_iEnemy runs a small per-type state machine that changes
 * velocity, fires through InitEnemyBullet and creates helper enemies through InitEnemy. Each row
 * keeps its current state in column 5, a requested next state in column 6 and a per-state frame
 * counter in column 7. A state written to column 6 only takes effect at the end of that enemy's
 * update, when the counter goes back to 0. After the switch the velocity in columns 3 and 4 is
 * added to the fixed-point position in columns 1 and 2, whose whole-pixel part is value>>8.
 * Enemies whose life in column 8 is 0 or less are then scored, exploded and switched off, and the
 * nearest vulnerable targets for the player are recorded.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace WingWarriors
{
	partial class ModeGame
	{
		// enemies
		private static void RunEnemies()
		{
			// reset enemy logic variables
			ms_iNearestEnemy_X = -1;
			// All three target indices go back to -1 every frame and stay -1 when no vulnerable
			// enemy is found below, so anything reading them must handle -1.
			ms_iNearestEnemy_Y = -1;
			ms_iNearestEnemy = -1;
			
			// update wing
			ms_iWingFrame += 170;
			
			// find targets and render
			for (int i=0; i<MAX_ENEMIES; i++)
			{
				// Slots are a fixed array of MAX_ENEMIES rows, and a slot is only updated while
				// its active flag is set. Clearing the flag inside the switch does not stop the
				// rest of this block from running for the enemy this frame.
				if (ms_bEnemyActive[i])
				{
					#region enemy run
					// The counter is cleared to 0 on each state change below, so the first frame
					// in a new state reads 1 here; tests for == 1 fire once on entry.
					ms_iEnemy[i,7]++;

					// Types with no case here skip straight to movement, death handling and
					// targeting.
					switch (ms_iEnemy[i,0])
					{
						// Type-a group: brake in state 0, fire while stopped in state 1, leave in
						// state 2.
						case 0:
						case 1:
						case 4:
						case 9:
						case 19:
						#region type a
						{
							// Every 6th frame vy drops by 341, and once vy>>8 is below 2 the enemy
							// stops and requests state 1. From vy 2048, four steps give 684
							// (684>>8 is 2) and the fifth gives 343 (>>8 is 1), so it halts on
							// frame 30. A vy already under 512 stops on the first frame.
							if (ms_iEnemy[i,5] == 0)
							{
								if (ms_iEnemy[i,7]%6==0) ms_iEnemy[i,4] -= 341;
								if ((ms_iEnemy[i,4]>>8)<2)
								{
									ms_iEnemy[i,6] = 1;
									ms_iEnemy[i,3] = 0;
									ms_iEnemy[i,4] = 0;
								}
							}

							if (ms_iEnemy[i,5] == 1)
							{
								// Types 4, 9 and ENEMYTYPE_NINJA fire aimed three-way volleys; the
								// other types in the group drop single kind-0 shots.
								if (ms_iEnemy[i,0] == 4 || ms_iEnemy[i,0] == 9 || ms_iEnemy[i,0] == ENEMYTYPE_NINJA)
								{
									// The aim is taken on counters 1 and 33, so each burst of
									// three volleys (3, 6, 9 and 33, 36, 39) uses the angle taken
									// just before it.
									if (ms_iEnemy[i,7] == 1 || ms_iEnemy[i,7] == 33)
										ms_dEnemyAimAngle[i] = get_angle(
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8));

									// Each volley is the stored aim, aim+16 and aim-16. The origin
									// is the position plus the type's offset from ENEMY_DATA
									// columns 2 and 3, shifted left by 8 into the position scale.
									if (ms_iEnemy[i,7] == 3 || ms_iEnemy[i,7] == 6 || ms_iEnemy[i,7] == 9 ||
										ms_iEnemy[i,7] == 33 || ms_iEnemy[i,7] == 36 || ms_iEnemy[i,7] == 39)
									{
										InitEnemyBullet(1, 
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]+16);
										InitEnemyBullet(1,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]-16);
										InitEnemyBullet(1,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]);
									}
								}
								else
								{
									// Counters 20, 24 and 28 give three kind-0 shots, which pass
									// true and angle 0 instead of a stored aim.
									if (ms_iEnemy[i,7] == 20 || ms_iEnemy[i,7] == 24 || ms_iEnemy[i,7] == 28)
									{
										InitEnemyBullet(0, 
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,true,0);
									}
								}

								// At TOURNADE_SLICE_DISTY frames into state 1, ENEMYTYPE_3ITEMZAKO
								// restarts its counter and so repeats the attack. Every other type
								// moves on to state 2.
								if (ms_iEnemy[i,7] == TOURNADE_SLICE_DISTY)
								{
									if (ms_iEnemy[i,0] == ENEMYTYPE_3ITEMZAKO) // pow module zako
										ms_iEnemy[i,7] = 0;
									else
										ms_iEnemy[i,6] = 2;
								}
							}

							// Every 6th frame vy drops by a further 682 and vx changes by 341. The
							// change is positive for even slot indices and negative for odd ones,
							// so neighbouring slots fan apart.
							if (ms_iEnemy[i,5] == 2)
							{
								if (ms_iEnemy[i,7]%6==0)
								{
									ms_iEnemy[i,4] -= 682;
									ms_iEnemy[i,3] += (i%2==0)?341:-341;
								}
								// The slot is freed once y>>8 is below -32.
								if ((ms_iEnemy[i,2]>>8)<-32) { ms_bEnemyActive[i] = false; }
							}
						}
						#endregion
						break;
						case 2:
						case 16:
						#region type d
						{
							// A negative vy is raised by 170 every 6th frame until it is no longer
							// negative. The step is not clamped, so -100 ends at 70.
							if (ms_iEnemy[i,4]<0 && ms_iEnemy[i,7]%6==0)
								ms_iEnemy[i,4] += 170;
							
							// One kind-3 shot is fired on frame 24.
							if (ms_iEnemy[i,7] == 24)
							{
								InitEnemyBullet(
									3,
									ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
									ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
									1705,true,0);
							}
							
							// Shift binds tighter than the comparison and + tighter than shift, so
							// this reads (x>>8) > 576. The slot is only freed past the edge it is
							// moving towards.
							if (ms_iEnemy[i,3]>0 && ms_iEnemy[i,1]>>8>512+64) { ms_bEnemyActive[i] = false; }
							if (ms_iEnemy[i,3]<0 && ms_iEnemy[i,1]>>8<-32) { ms_bEnemyActive[i] = false; }
						}
						#endregion
						break;
						case 3:
						case 17:
						#region pow module zako
						{
							// Every STGCLEAR_TRANSITION_FRAMES frames a ring of kind-4 shots goes
							// out. The loop steps the angle from 0 by that same constant while it
							// stays below PROGRESSBAR_Y.
							if (ms_iEnemy[i,7]%STGCLEAR_TRANSITION_FRAMES==0)
							{
								for (int j=0; j<PROGRESSBAR_Y; j+=STGCLEAR_TRANSITION_FRAMES)
								{
									InitEnemyBullet(
										4,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										1023,false,j);
								}
							}
						}
						#endregion
						break;
						case 5:
						#region type e
						{
							// Boss phase 0 waits while the boss talks, keeping the y speed at 0,
							// and starts the fight only once the boss fight state is reached.
							if (ms_iEnemy[i,5] == 0)
							{
								// Column 9 gets a fixed value for each state (97 while waiting, 98
								// while fighting), and the boss cases rewrite it on every frame of
								// the state.
								ms_iEnemy[i,9] = 97;
								if (AppMain.ms_iState == (int)AppMain.ST_GAME_BOSSINTRO) ms_iEnemy[i,4] = 0; // reset position
								// Nothing else in this case moves the boss out of state 0, so it
								// waits until AppMain reaches ST_GAME_BOSSFIGHT.
								if (AppMain.ms_iState == (int)AppMain.ST_GAME_BOSSFIGHT) { ms_iEnemy[i,6] = 1; }
							}
							
							if (ms_iEnemy[i,5] == 1)
							{
								ms_iEnemy[i,9] = 98;
								// Horizontal patrol: in the first 9 frames of the phase, or while
								// x>>8 is below CLEAR_TXT_MARGIN, vx rises by 42 every second
								// frame while it is under 341. Past STGCLEAR_TRIANGLESIZE it falls
								// the same way while above -341, and between the two it keeps its
								// speed. From 0, nine steps reach 378, the top speed.
								if (ms_iEnemy[i,7]<10 || ms_iEnemy[i,1]>>8<CLEAR_TXT_MARGIN)
								{
									if (ms_iEnemy[i,3]<341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] += 42; } }
								}
								else if (ms_iEnemy[i,1]>>8>STGCLEAR_TRIANGLESIZE)
								{
									if (ms_iEnemy[i,3]>-341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] -= 42; } }
								}
								
								// The counter modulo GAMEOVER_STEPS splits each cycle: below 90
								// the boss fires rings, and from 90 to the end of the cycle it
								// fires the second pattern.
								if (ms_iEnemy[i,7]%GAMEOVER_STEPS < 90)
								{
									if (ms_iEnemy[i,7]%STGCLEAR_TRANSITION_FRAMES==0)
									{
										for (int j=0; j<PROGRESSBAR_Y; j+=STGCLEAR_TRANSITION_FRAMES)
										{
											InitEnemyBullet(3,
												ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
												ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
												1023,false,j);
										}
									}
								}
								else
								{
									// In the second part a kind-2 shot goes out on every frame
									// whose counter modulo STGCLEAR_TRANSITION_FRAMES is below 10,
									// starting 1705 further along y than the usual origin.
									if (ms_iEnemy[i,7]%STGCLEAR_TRANSITION_FRAMES<10)
									{
										InitEnemyBullet(2,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8)+1705,
											1705,true,0);
									}
								}
								
								// trans at 2/3 of life
								if (ms_iEnemy[i,8]<ms_iBossMaxLifeGauge/3*2)
								{
									// The threshold divides before multiplying, so a max life of
									// 1000 gives 333*2 = 666. State 2 is requested on every frame
									// the life is under it, but the switch happens at the end of
									// this update, so the quake and bonus are given once.
									ms_iEnemy[i,6] = 2;
									InitEarthQuake(8,true);
									// The bonus is ENEMY_DATA column 5 scaled by
									// ms_fScoreMultiplier as a percentage in integer arithmetic.
									// For example, 333 * 150 / 100 gives 499, with the fraction
									// dropped.
									int iScrAdd = ENEMY_DATA[ms_iEnemy[i,0]][5] * ms_fScoreMultiplier / 100;
									ms_iCharScore += iScrAdd;
									InitScoreTxt(ms_iEnemy[i,1],ms_iEnemy[i,2],iScrAdd);
								}

								// ms_iEnemyTrans follows the heading: 0 while vx is positive, 2
								// when vx is zero or negative.
								ms_iEnemyTrans[i] = ms_iEnemy[i,3]>0 ? 0 : 2;
							}
							
							// States 2 and 4 are pauses between phases. Each frame a random
							// explosion is placed around the centre, the sound plays on the first
							// frame, and once the counter passes STGCLEAR_TRANSITION_FRAMES the
							// next state becomes the current one plus 1 (2 to 3, 4 to 5).
							if (ms_iEnemy[i,5] == 2 || ms_iEnemy[i,5] == 4)
							{
								ms_iEnemy[i,9] = MAX_LIVES;
								InitExplosion(ms_iEnemy[i,1]-1000+Game.Rand(2000),ms_iEnemy[i,2]-1000+Game.Rand(2000),
									Game.Rand(-1,1),Game.Rand(-1,1),Game.Rand(45,90),1,1);
								if (ms_iEnemy[i,7]==1) SndManager.PlayFX(4,false);
								if (ms_iEnemy[i,7]>STGCLEAR_TRANSITION_FRAMES) ms_iEnemy[i,6] += 1;
							}
							
							// Phase 3 repeats the patrol without the opening push, so it starts
							// with whatever vx phase 1 left.
							if (ms_iEnemy[i,5] == 3)
							{
								ms_iEnemy[i,9] = 98;
								if (ms_iEnemy[i,1]>>8<CLEAR_TXT_MARGIN)
								{
									if (ms_iEnemy[i,3]<341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] += 42; } }
								}
								else if (ms_iEnemy[i,1]>>8>STGCLEAR_TRIANGLESIZE)
								{
									if (ms_iEnemy[i,3]>-341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] -= 42; } }
								}

								if (ms_iEnemy[i,7]%GAMEOVER_STEPS < 90)
								{
									// Rings now come every ENEMYTYPE_3ITEMZAKO frames, and each
									// ring's angles are shifted by the counter, so successive
									// rings are rotated against each other.
									if (ms_iEnemy[i,7]%ENEMYTYPE_3ITEMZAKO==0)
									{
										for (int j=0; j<PROGRESSBAR_Y; j+=STGCLEAR_TRANSITION_FRAMES)
										{
											InitEnemyBullet(3,
												ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
												ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
												1023,false,j+ms_iEnemy[i,7]);
										}
									}
								}
								else
								{
									// This stream uses a fixed 20-frame period: frames 0 to 9 of
									// every 20 fire.
									if (ms_iEnemy[i,7]%20<10)
									{
										InitEnemyBullet(2,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8)+1705,
											1705,true,0);
									}
								}

								// trans at 1/3 of life
								if (ms_iEnemy[i,8]<ms_iBossMaxLifeGauge/3)
								{
									// Below a third of the max life (1000 gives 333) the boss
									// requests state 4, again with a quake and a phase bonus.
									ms_iEnemy[i,6] = 4;
									InitEarthQuake(8,true);
									int iScrAdd = ENEMY_DATA[ms_iEnemy[i,0]][5] * ms_fScoreMultiplier / 100;
									ms_iCharScore += iScrAdd;
									InitScoreTxt(ms_iEnemy[i,1],ms_iEnemy[i,2],iScrAdd);
								}

								ms_iEnemyTrans[i] = ms_iEnemy[i,3]>0 ? 0 : 2;
							}

							// The final state has no exit of its own; the boss stays here until
							// its life reaches 0 and the death code below handles it.
							if (ms_iEnemy[i,5] == 5)
							{
								// Lights follow the global AppMain.ms_iFrame rather than the state
								// counter, so their timing does not restart with the state.
								if (AppMain.ms_iFrame%6 == 0)
									InitLight(ms_iEnemy[i,1],ms_iEnemy[i,2],250-Game.Rand(500),250-Game.Rand(500),255,EBULLET_COLOR[2][1]);
								
								ms_iEnemy[i,9] = MAX_LIVES;
								
								// Both velocities are zeroed every frame, pinning the boss in
								// place.
								ms_iEnemy[i,4] = ms_iEnemy[i,3] = 0;
								
								if (ms_iEnemy[i,7]%10 == 0)
								{
									// Every 10 frames a ring with an angle step of 24 is fired,
									// rotated by the counter so the rings turn over time.
									for (int j=0; j<PROGRESSBAR_Y; j+=24)
									{
										InitEnemyBullet(3, 
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1193,false,j+ms_iEnemy[i,7]);
									}
								}
							}
						}
						#endregion
						break;
						case 6:
						case 7:
						#region pow module zako
						{
							// Types 6 and 7 only act in state 0. They fire a kind-0 shot every 32
							// frames while y>>8 is below 480, and the slot is freed past 960.
							if (ms_iEnemy[i,5]==0)
							{
								if (ms_iEnemy[i,7]%32==0 && ms_iEnemy[i,2]>>8<480)
								{
									InitEnemyBullet(0,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										1364,true,0);
								}

								if (ms_iEnemy[i,2]>>8 > 960)
								{
									ms_bEnemyActive[i] = false;
								}
							}
						}
						#endregion
						break;
						case 10:
						#region pow module zako
						{
							// speed down
							if (ms_iEnemy[i,7]%6==0 && ms_iEnemy[i,3]!=0)
							{
								// Every 6th frame vx is moved 85 towards 0 and clamped at 0 when
								// it is within one step. For example, 200 becomes 115, then 30,
								// then 0.
								if (ms_iEnemy[i,3]>0)
								{
									if (ms_iEnemy[i,3]<85) ms_iEnemy[i,3]=0;
									else ms_iEnemy[i,3]-=85;
								}
								else if (ms_iEnemy[i,3]<0)
								{
									if (ms_iEnemy[i,3]>-85) ms_iEnemy[i,3]=0;
									else ms_iEnemy[i,3]+=85;
								}
							}

							// dive
							if (ms_iEnemy[i,5]==0)
							{
								ms_iEnemy[i,9] = 116;

								// The dive starts once y-341 is below ms_iCharY, that is, once the
								// enemy's y is less than the player's y plus 341.
								if (ms_iEnemy[i,2]-341 < ms_iCharY)
								{
									ms_iEnemy[i,6] = 1;
									ms_iEnemy[i,9] = 117;
								}
							}
							
							if (ms_iEnemy[i,5]==1)
							{
								// On counters 3 and ENEMYTYPE_LIGHTBALL2A it faces the player's
								// side (2 when its x is greater than ms_iCharX, else 0). It then
								// fires a kind-3 shot from 1705 less in y, with only the x offset
								// from ENEMY_DATA.
								if (ms_iEnemy[i,7]==3 || ms_iEnemy[i,7]==ENEMYTYPE_LIGHTBALL2A)
								{
									if (ms_iEnemy[i,1]>ms_iCharX) ms_iEnemyTrans[i]=2; else ms_iEnemyTrans[i]=0;
									InitEnemyBullet(3,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]-1705,
										682,true,0);
								}

								// After STGCLEAR_TRANSITION_FRAMES frames it moves to state 2,
								// where vy drops by 341 every 8 frames until the -32 check frees
								// the slot.
								if (ms_iEnemy[i,7]==STGCLEAR_TRANSITION_FRAMES)
								{
									ms_iEnemy[i,6] = 2;
								}
							}
							
							if (ms_iEnemy[i,5]==2)
							{
								ms_iEnemy[i,9] = 116;
								if (ms_iEnemy[i,7]%8==0)
								{
									ms_iEnemy[i,4] -= 341;
								}
							}
							
							// out of playfield	
							if (ms_iEnemy[i,2]>>8<-32) { ms_bEnemyActive[i] = false; }
						}
						#endregion
						break;
						case 8:
						#region type f
						{
							// guns go boom boom
							if (ms_iEnemy[i,7]%10==0) InitEnemyBullet(1,
								ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
								ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
								1023,true,+32);
							
							// Kind-1 shots alternate between fixed angles: +32 on counters ending
							// in 0 and -32 on counters ending in 5.
							if (ms_iEnemy[i,7]%10==5) InitEnemyBullet(1,
								ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
								ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
								1023,true,-32);
							
							// get char angle
							if (ms_iEnemy[i,7]==1) ms_dEnemyAimAngle[i] = get_angle(
								ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
								ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8));
							
							// FIRE!
							if (ms_iEnemy[i,7]>1 && ms_iEnemy[i,7]<10 && ms_iEnemy[i,7]%2==0) InitEnemyBullet(2,
								ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
								ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
								1023,false,ms_dEnemyAimAngle[i]-(10+((ms_iEnemy[i,7]%10)<<1)));
							
							// Two sweeps of kind-2 shots use the aim taken on counter 1. On even
							// counters 2 to 8 the angle is aim-(10+2*(c%10)), so 2 gives aim-14
							// and 8 gives aim-26. On even counters above
							// STGCLEAR_TRANSITION_FRAMES and below 40 it is aim+(10-2*(c%10)), so
							// a counter ending in 4 gives aim+2.
							if (ms_iEnemy[i,7]>STGCLEAR_TRANSITION_FRAMES && ms_iEnemy[i,7]<40 && ms_iEnemy[i,7]%2==0) InitEnemyBullet(2,
								ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
								ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
								1023,false,ms_dEnemyAimAngle[i]+(10-((ms_iEnemy[i,7]%10)<<1)));
							
							// Past 60 the counter returns to 0 and reads 1 on the next frame,
							// which retakes the aim and restarts the whole pattern.
							if (ms_iEnemy[i,7]>60) ms_iEnemy[i,7] = 0;
						}
						#endregion
						break;
						case 12:
						#region type g
						{
							// type a
							if (ms_iEnemy[i,5] == 0)
							{
								// At counter MAX_BULLETS the satellite stops moving sideways. It
								// also stores its x offset from the enemy at ms_iBossIndex in
								// column 9, and state 1 keeps that offset fixed.
								if (ms_iEnemy[i,7] == MAX_BULLETS)
								{ 
									ms_iEnemy[i,3] = 0;
									ms_iEnemy[i,6] = 1; ms_iEnemy[i,9] = ms_iEnemy[i,1]-ms_iEnemy[ms_iBossIndex,1]; // move x relative to boss
								}
							}
							
							// type a combat
							if (ms_iEnemy[i,5] == 1)
							{
								// get towards boss each time
								ms_iEnemy[i,1] = ms_iEnemy[ms_iBossIndex,1]+ms_iEnemy[i,9]; // force x position to relate to boss's
								
								// aim beam (once in each direction)
								if ((ms_iEnemy[i,9]<0 && ms_iEnemy[i,7]==40) || (ms_iEnemy[i,9]>0 && ms_iEnemy[i,7]==90))
								{
									// A satellite with a negative offset aims on counter 40 and
									// fires on 41 to 54; one with a positive offset aims on 90 and
									// fires on 91 to 104. An offset of exactly 0 neither aims nor
									// fires.
									ms_dEnemyAimAngle[i] = get_angle(
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8));
								}

								// fire
								if ((ms_iEnemy[i,9]<0 && ms_iEnemy[i,7]>40 && ms_iEnemy[i,7]<55) || (ms_iEnemy[i,9]>0 && ms_iEnemy[i,7]>90 && ms_iEnemy[i,7]<105))
								{
									InitEnemyBullet(2,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										1705,false,ms_dEnemyAimAngle[i]);
								}
								
								// stop
								if (ms_iEnemy[i,7]==105)
								{
									// Counter 105 restarts the cycle inside state 1.
									ms_iEnemy[i,7] = 0;
								}
							}
							
							// flame
							if (ms_iEnemy[i,7]%5==0)
							{
								// Every 5th frame a flame particle is placed at a random point
								// within iX of the centre on both axes, converted through renderX
								// and renderY.
								int iX = renderX(ESIZE_SMALL>>2<<8);
								int iRenX = renderX(ms_iEnemy[i,1]-iX+Game.Rand(iX<<1));
								int iRenY = renderY(ms_iEnemy[i,2]-iX+Game.Rand(iX<<1));
								GfxManager.InsertParticle(
									iRenX,
									iRenY,
									0,Game.Rand(0,CHAR_INTRO_INCY),0,// no z allowed
									ENEMYTYPE_BIGSHIP3A,Game.Rand(1536,2560),Game.Rand(1536,2560),STGCLEAR_TRANSITION_FRAMES,
									uint.MaxValue,2);
							}
							
							// kill with boss if boss dead
							if (ms_bEnemyActive[ms_iBossIndex] == false || ms_iEnemy[ms_iBossIndex,5] == 6)
							{
								// Zeroing life lets the shared death code below explode and score
								// the satellite. It reacts in the same frame as the boss if the
								// boss slot index is lower than this one, and otherwise on the
								// next frame.
								ms_iEnemy[i,8] = 0;
							}
						}
						#endregion
						break;
						case 13:
						#region type g
						{
							// type a
							if (ms_iEnemy[i,5] == 0)
							{
								// Every 7th frame vy drops by 341 and vx moves 341 towards 0; the
								// stop rule below is the same as for type a.
								if (ms_iEnemy[i,7]%7==0) { ms_iEnemy[i,4] -= 341; if (ms_iEnemy[i,3]>0) { ms_iEnemy[i,3]-=341; } if (ms_iEnemy[i,3]<0) { ms_iEnemy[i,3]+=341; } }
								if ((ms_iEnemy[i,4]>>8)<2) { ms_iEnemy[i,6] = 1; ms_iEnemy[i,3] = 0; ms_iEnemy[i,4] = 0; }
							}
							
							// type a combat
							if (ms_iEnemy[i,5] == 1)
							{
								// A kind-2 shot goes out on two of every four global frames, at
								// angle counter*8 modulo PROGRESSBAR_Y, so the stream turns by 8
								// per frame.
								if (AppMain.ms_iFrame%4==0 || AppMain.ms_iFrame%4==1)
									InitEnemyBullet(2,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										1364,false,ms_iEnemy[i,7]*8%PROGRESSBAR_Y);

								// stop
								if (ms_iEnemy[i,7]==90)
								{
									// After 90 frames the slot is switched off with its life
									// untouched, so no score or explosion follows.
									ms_bEnemyActive[i] = false;
								}
							}							

							// flame
							if (ms_iEnemy[i,7]%5==0)
							{
								int iX = renderX(ESIZE_SMALL>>2<<8);
								int iRenX = renderX(ms_iEnemy[i,1]-iX+Game.Rand(iX<<1));
								int iRenY = renderY(ms_iEnemy[i,2]-iX+Game.Rand(iX<<1));
								GfxManager.InsertParticle(
									iRenX,
									iRenY,
									0,Game.Rand(0,CHAR_INTRO_INCY),0,
									ENEMYTYPE_BIGSHIP3A,Game.Rand(1536,2560),Game.Rand(1536,2560),STGCLEAR_TRANSITION_FRAMES,
									uint.MaxValue,2);
							}
							
							// kill with boss if boss dead
							if (ms_bEnemyActive[ms_iBossIndex] == false)
							{
								// Unlike the type-12 satellite, this one only checks whether the
								// boss slot is inactive.
								ms_iEnemy[i,8] = 0;
							}
						}
						#endregion
						break;
						case 11:
						#region type i3
						{
							// outside dock
							if (ms_iEnemy[i,5] == 0)
							{
								// Boss type 11 waits for the fight state like boss type 5. State 1
								// releases helpers, states 2, 4 and 6 are attack phases, and
								// states 3 and 5 are explosion pauses.
								ms_iEnemy[i,9] = 127;

								if (AppMain.ms_iState == (int)AppMain.ST_GAME_BOSSINTRO) ms_iEnemy[i,4] = 0; // reset position
								if (AppMain.ms_iState == (int)AppMain.ST_GAME_BOSSFIGHT)
								{
									ms_iEnemy[i,6] = 1;
									ms_iEnemy[i,9] = 127;
								}
							}
							
							// attack
							if (ms_iEnemy[i,5] == 1)
							{
								// On the first frame of state 1, two ENEMYTYPE_LIGHTBALL2A enemies
								// are created at the boss position with vx -170 and +170 and zero
								// vy.
								if (ms_iEnemy[i,7]==1)
								{
									InitEnemy(ENEMYTYPE_LIGHTBALL2A,
										ms_iEnemy[i,1],
										ms_iEnemy[i,2],
										-170,0,0);
									InitEnemy(ENEMYTYPE_LIGHTBALL2A,
										ms_iEnemy[i,1],
										ms_iEnemy[i,2],
										170,0,0);
								}

								// State 2 starts at counter MAX_BULLETS.
								if (ms_iEnemy[i,7]==MAX_BULLETS)
								{
									ms_iEnemy[i,6] = 2;
								}
							}
							
							// spin after starting
							if (ms_iEnemy[i,5] == 2)
							{
								ms_iEnemy[i,9] = 127;
								if (ms_iEnemy[i,7]<10 || ms_iEnemy[i,1]>>8<CLEAR_TXT_MARGIN)
								{
									if (ms_iEnemy[i,3]<341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] += 42; } }
								}
								else if (ms_iEnemy[i,1]>>8>STGCLEAR_TRIANGLESIZE)
								{
									if (ms_iEnemy[i,3]>-341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] -= 42; } }
								}
								
								// shoot
								if (ms_iEnemy[i,7]%GAMEOVER_STEPS < 90)
								{
									// In the first part of each GAMEOVER_STEPS cycle a ring of
									// kind-4 shots goes out every STGCLEAR_TRANSITION_FRAMES
									// frames.
									if (ms_iEnemy[i,7]%STGCLEAR_TRANSITION_FRAMES==0)
									{
										for (int j=0; j<PROGRESSBAR_Y; j+=STGCLEAR_TRANSITION_FRAMES)
										{
											InitEnemyBullet(4,
												ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
												ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
												1023,false,j);
										}
									}
								}
								else
								{
									if (ms_iEnemy[i,7]%GAMEOVER_STEPS == 90)
									{
										// At cycle position 90 the aim is taken and turned by +40.
										// Every 20 frames a three-way volley (aim, aim+24, aim-24)
										// follows, and the aim then turns by -20, so the volleys
										// sweep from aim+40 through aim+20, aim and onward.
										ms_dEnemyAimAngle[i] = get_angle(
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8));
										ms_dEnemyAimAngle[i] += 40;
									}

									if (ms_iEnemy[i,7]%20==0)
									{
										InitEnemyBullet(0,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]+24);
										InitEnemyBullet(0,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]-24);
										InitEnemyBullet(0,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]);

										ms_dEnemyAimAngle[i] -= 20;
									}
								}
								
								// trans at 2/3 of life
								if (ms_iEnemy[i,8]<ms_iBossMaxLifeGauge/3*2)
								{
									ms_iEnemy[i,6] = 3;
									InitEarthQuake(8,true);
									int iScrAdd = ENEMY_DATA[ms_iEnemy[i,0]][5] * ms_fScoreMultiplier / 100;
									ms_iCharScore += iScrAdd;
									InitScoreTxt(ms_iEnemy[i,1],ms_iEnemy[i,2],iScrAdd);
								}

								ms_iEnemyTrans[i] = ms_iEnemy[i,3]>0 ? 0 : 2;
							}
							
							// zip
							if (ms_iEnemy[i,5] == 3 || ms_iEnemy[i,5] == 5)
							{
								// This pause works like boss type 5's, here with 1-Game.Rand(2)
								// for the explosion velocities.
								ms_iEnemy[i,9] = MAX_ESHOOTS;
								InitExplosion(ms_iEnemy[i,1]+(1000-Game.Rand(2000)),ms_iEnemy[i,2]+(1000-Game.Rand(2000)),
									1-Game.Rand(2),1-Game.Rand(2),Game.Rand(45,90),1,1);
								if (ms_iEnemy[i,7]==1) SndManager.PlayFX(4,false);
								if (ms_iEnemy[i,7]>STGCLEAR_TRANSITION_FRAMES) ms_iEnemy[i,6] += 1;
							}
							
							// spin after starting
							if (ms_iEnemy[i,5] == 4)
							{
								ms_iEnemy[i,9] = 127;
								if (ms_iEnemy[i,1]>>8<CLEAR_TXT_MARGIN)
								{
									if (ms_iEnemy[i,3]<341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] += 42; } }
								}
								else if (ms_iEnemy[i,1]>>8>STGCLEAR_TRIANGLESIZE)
								{
									if (ms_iEnemy[i,3]>-341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] -= 42; } }
								}
								
								// shoot
								if (ms_iEnemy[i,7]%GAMEOVER_STEPS < 90)
								{
									// Rings turn with the counter and come every
									// ENEMYTYPE_3ITEMZAKO frames.
									if (ms_iEnemy[i,7]%ENEMYTYPE_3ITEMZAKO==0)
									{
										for (int j=0; j<PROGRESSBAR_Y; j+=STGCLEAR_TRANSITION_FRAMES)
										{
											InitEnemyBullet(4,
												ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
												ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
												1023,false,j+ms_iEnemy[i,7]);
										}
									}
								}
								else
								{
									if (ms_iEnemy[i,7]%GAMEOVER_STEPS == 90)
									{
										ms_dEnemyAimAngle[i] = get_angle(
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8));
										// This mirrors phase 2: the aim starts 40 below the target
										// angle and climbs by 10 after each volley, which comes
										// every 10 frames.
										ms_dEnemyAimAngle[i] -= 40;
									}

									if (ms_iEnemy[i,7]%10==0)
									{
										InitEnemyBullet(0,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]+24);
										InitEnemyBullet(0,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]-24);
										InitEnemyBullet(0,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]);

										ms_dEnemyAimAngle[i] += 10;
									}
								}
								
								// trans at 1/3 of life
								if (ms_iEnemy[i,8]<ms_iBossMaxLifeGauge/3)
								{
									ms_iEnemy[i,6] = 5;
									InitEarthQuake(8,true);
									int iScrAdd = ENEMY_DATA[ms_iEnemy[i,0]][5] * ms_fScoreMultiplier / 100;
									ms_iCharScore += iScrAdd;
									InitScoreTxt(ms_iEnemy[i,1],ms_iEnemy[i,2],iScrAdd);
								}

								ms_iEnemyTrans[i] = ms_iEnemy[i,3]>0 ? 0 : 2;
							}

							// butterflies with lightballs
							if (ms_iEnemy[i,5] == 6)
							{
								ms_iEnemy[i,9] = 127;
								if (ms_iEnemy[i,1]>>8<CLEAR_TXT_MARGIN)
								{
									if (ms_iEnemy[i,3]<341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] += 42; } }
								}
								else if (ms_iEnemy[i,1]>>8>STGCLEAR_TRIANGLESIZE)
								{
									if (ms_iEnemy[i,3]>-341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] -= 42; } }
								}
								
								// At position 2 of each GAMEOVER_STEPS cycle, phase 6 launches two
								// ENEMYTYPE_LIGHTBALL2B helpers moving diagonally with vx -1364
								// and +1364 and vy 1364.
								if (ms_iEnemy[i,7]%GAMEOVER_STEPS == 2)
								{
									InitEnemy(ENEMYTYPE_LIGHTBALL2B,
										ms_iEnemy[i,1],
										ms_iEnemy[i,2],
										-1364,1364,0);
									InitEnemy(ENEMYTYPE_LIGHTBALL2B,
										ms_iEnemy[i,1],
										ms_iEnemy[i,2],
										1364,1364,0);
								}
								
								// homing bullets
								if (ms_iEnemy[i,7]%GAMEOVER_STEPS >= 90)
								{
									// From position 90 of the cycle it repeats phase 4's sweep.
									// This phase has no life threshold, so only death ends it.
									if (ms_iEnemy[i,7]%GAMEOVER_STEPS == 90)
									{
										ms_dEnemyAimAngle[i] = get_angle(
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8));
										ms_dEnemyAimAngle[i] -= 40;
									}

									if (ms_iEnemy[i,7]%10==0)
									{
										InitEnemyBullet(0,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]+24);
										InitEnemyBullet(0,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]-24);
										InitEnemyBullet(0,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]);

										ms_dEnemyAimAngle[i] += 10;
									}
								}

								// The heading again follows the sign of vx.
								ms_iEnemyTrans[i] = ms_iEnemy[i,3]>0 ? 0 : 2;
							}
						}
						#endregion
						break;
						case 14:
						case 15:
						#region guard
						{
							// type a
							if (ms_iEnemy[i,5] == 0)
							{
								// move
								if (ms_iEnemy[i,7]%6==0) { ms_iEnemy[i,4] -= 341; }
								
								// snap to position
								if ((ms_iEnemy[i,4]>>8)<2) { ms_iEnemy[i,6] = 1; ms_iEnemy[i,3] = 0; ms_iEnemy[i,4] = 0; }
								
								// shoot cannon
								if (ms_iEnemy[i,7]==10 || ms_iEnemy[i,7]==20 || ms_iEnemy[i,7]==STGCLEAR_TRANSITION_FRAMES)
								{
									// While still braking in state 0, the guard already fires
									// plain kind-0 shots on counters 10, 20 and
									// STGCLEAR_TRANSITION_FRAMES.
									InitEnemyBullet(0,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										1364,true,0);
								}
							}
							
							// ready
							if (ms_iEnemy[i,5] == 1)
							{
								// shooting
								if (ms_iEnemy[i,7]==10 || ms_iEnemy[i,7]==20 || ms_iEnemy[i,7]==STGCLEAR_TRANSITION_FRAMES)
								{
									// The aim is only refreshed on counters that are multiples of
									// 10; a shot on any other listed counter reuses the previous
									// aim.
									if (ms_iEnemy[i,7]%10 == 0)
									{
										ms_dEnemyAimAngle[i] = get_angle(
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8));
									}

									InitEnemyBullet(0,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										1364,false,ms_dEnemyAimAngle[i]);
								}
								
								// stop
								if (ms_iEnemy[i,7]==MAX_BULLETS)
								{
									// At MAX_BULLETS, ENEMYTYPE_3ITEMZAKO repeats the shooting
									// state; every other guard type moves to state 2 and leaves
									// like type a.
									if (ms_iEnemy[i,0]==ENEMYTYPE_3ITEMZAKO) // pow module zako
										ms_iEnemy[i,7]= 0;
									else
										ms_iEnemy[i,6] = 2;
								}
							}
							
							// go away
							if (ms_iEnemy[i,5] == 2)
							{
								// move
								if (ms_iEnemy[i,7]%6==0) { ms_iEnemy[i,4] -= 682; ms_iEnemy[i,3] += (i%2==0)?341:-341; }
								
								// out of playfield	
								if (ms_iEnemy[i,2]>>8<-32) { ms_bEnemyActive[i] = false; }
							}
						}
						#endregion
						break;
						case 18:
						#region type h
						{
							// type a
							if (ms_iEnemy[i,5] == 0)
							{ 
								// move
								if (ms_iEnemy[i,7]%10==0) ms_iEnemy[i,4] -= 226;
								
								// Type h brakes more gently, by 226 every 10 frames, and then
								// stops once vy>>8 is below 2, as type a does.
								if ((ms_iEnemy[i,4]>>8)<2)
								{
									ms_iEnemy[i,6] = 1;
									ms_iEnemy[i,3] = 0;
									ms_iEnemy[i,4] = 0;
								}
							}

							// combat type a
							if (ms_iEnemy[i,5] == 1)
							{
								// shoot
								if (ms_iEnemy[i,7] == 1) ms_dEnemyAimAngle[i] = get_angle(
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8));
								
								// On these counters a five-shot fan goes out: the aimed shot with
								// 1364, the shots at plus and minus 12 with 1023, and the shots at
								// plus and minus 24 with 682.
								if (ms_iEnemy[i,7] == 5 || ms_iEnemy[i,7] == ENEMYTYPE_3ITEMZAKO ||
									ms_iEnemy[i,7] == MAX_ENEMIES || ms_iEnemy[i,7] == 35 || ms_iEnemy[i,7] == 70 ||
									ms_iEnemy[i,7] == CLEAR_TXT_MARGIN || ms_iEnemy[i,7] == 90 || ms_iEnemy[i,7] == 100)
								{
									InitEnemyBullet(1, 
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										1364,false,ms_dEnemyAimAngle[i]);
									InitEnemyBullet(1,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										1023,false,ms_dEnemyAimAngle[i]+12);
									InitEnemyBullet(1,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										1023,false,ms_dEnemyAimAngle[i]-12);
									
									InitEnemyBullet(1,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										682,false,ms_dEnemyAimAngle[i]+24);
									InitEnemyBullet(1,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										682,false,ms_dEnemyAimAngle[i]-24);
								}

								// FIRE
								if (ms_iEnemy[i,7] == 10 || ms_iEnemy[i,7] == 20 || ms_iEnemy[i,7] == STGCLEAR_TRANSITION_FRAMES || ms_iEnemy[i,7] == 75 || ms_iEnemy[i,7] == 85 || ms_iEnemy[i,7] == 95)
								{
									// On these other counters two kind-3 shots go out at aim+12
									// and aim-12.
									InitEnemyBullet(3, 
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										1023,false,ms_dEnemyAimAngle[i]+12);
									InitEnemyBullet(3,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										1023,false,ms_dEnemyAimAngle[i]-12);
								}

								if (ms_iEnemy[i,7] == 120)
								{
									// Counter 120 ends the attack and sends the enemy away.
									ms_iEnemy[i,6] = 2;
								}
							}

							// res type a
							if (ms_iEnemy[i,5] == 2)
							{
								// move away
								if (ms_iEnemy[i,7]%6==0) { ms_iEnemy[i,4] -= 682; ms_iEnemy[i,3] += (i%2==0)?341:-341; }
								
								// out of playfield	
								if (ms_iEnemy[i,2]>>8<-32) { ms_bEnemyActive[i] = false; }
							}
						}
						#endregion
						break;
						case 20:
						#region type i1
						{
							// slow down
							if (ms_iEnemy[i,3]>-341 && ms_iEnemy[i,3]<341) ms_iEnemy[i,9] = 150; else ms_iEnemy[i,9] = 149;

							// outside dock
							if (ms_iEnemy[i,5] == 0)
							{
								// ms_iEnemyTrans acts as the heading here. In state 0, heading 0
								// lowers vx by ENEMYTYPE_BOSSSTG3 per frame until it reaches -341,
								// then flips to heading 2 and requests state 1; heading 2 mirrors
								// this towards +341.
								if (ms_iEnemyTrans[i] == 0)
								{
									if (ms_iEnemy[i,3]>-341) ms_iEnemy[i,3] -= ENEMYTYPE_BOSSSTG3;
									else { ms_iEnemyTrans[i] = 2; ms_iEnemy[i,6] = 1; }
								}
								else if (ms_iEnemyTrans[i] == 2)
								{
									if (ms_iEnemy[i,3]<341) ms_iEnemy[i,3] += ENEMYTYPE_BOSSSTG3;
									else { ms_iEnemyTrans[i] = 0; ms_iEnemy[i,6] = 1; }
								}
							}
							// inside dock
							else if (ms_iEnemy[i,5] == 1)
							{
								// In state 1 vx keeps growing along the new heading by 42 per
								// frame, up to a magnitude of 1023 (341*3).
								if (ms_iEnemyTrans[i]==2 && ms_iEnemy[i,3]>-341*3) ms_iEnemy[i,3] -= 42;
								if (ms_iEnemyTrans[i]==0 && ms_iEnemy[i,3]<341*3) ms_iEnemy[i,3] += 42;
							}
							
							// shoot
							if (ms_iEnemy[i,7] == 10 || ms_iEnemy[i,7] == STGCLEAR_TRANSITION_FRAMES)
							{
								// Shots leave from the centre with no offset: at counter 10 at 115
								// for heading 2 or 65 for heading 0, and at
								// STGCLEAR_TRANSITION_FRAMES straight at 90. Each gets
								// -5+Game.Rand(10) of jitter.
								int iAngle = 90;
								if (ms_iEnemy[i,7] == 10) iAngle = ms_iEnemyTrans[i] == 2 ? 115 : 65;
								iAngle += -5+Game.Rand(10);
								InitEnemyBullet(2,
									ms_iEnemy[i,1],
									ms_iEnemy[i,2],
									1705,false,iAngle);
							}
						}
						#endregion
						break;
						case 22:
						#region type g
						{
							// type a
							if (ms_iEnemy[i,5] == 0)
							{
								// The type-22 satellite docks like type 12, then fires one kind-1
								// shot at Game.Rand(75,105) on counter 20 of every 40-frame loop.
								if (ms_iEnemy[i,7] == MAX_BULLETS)
								{ 
									ms_iEnemy[i,3] = 0;
									ms_iEnemy[i,6] = 1; ms_iEnemy[i,9] = ms_iEnemy[i,1]-ms_iEnemy[ms_iBossIndex,1]; // move x relative to boss
								}
							}
							
							// type a combat
							if (ms_iEnemy[i,5] == 1)
							{
								// get towards boss each time
								ms_iEnemy[i,1] = ms_iEnemy[ms_iBossIndex,1]+ms_iEnemy[i,9]; // force x position to relate to boss's
								
								// fire
								if (ms_iEnemy[i,7] == 20)
								{
									InitEnemyBullet(1,
										ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
										ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
										682,false,Game.Rand(75,105));
								}

								// stop
								if (ms_iEnemy[i,7]==40)
								{
									ms_iEnemy[i,7] = 0;
								}
							}
							
							// flame
							if (ms_iEnemy[i,7]%5==0)
							{
								int iX = renderX(ESIZE_SMALL>>2<<8);
								int iRenX = renderX(ms_iEnemy[i,1]-iX+Game.Rand(iX<<1));
								int iRenY = renderY(ms_iEnemy[i,2]-iX+Game.Rand(iX<<1));
								GfxManager.InsertParticle(
									iRenX,
									iRenY,
									0,Game.Rand(0,CHAR_INTRO_INCY),0,
									ENEMYTYPE_BIGSHIP3A,Game.Rand(1536,2560),Game.Rand(1536,2560),STGCLEAR_TRANSITION_FRAMES,
									uint.MaxValue,2);
							}
							
							// kill with boss if boss dead
							if (ms_bEnemyActive[ms_iBossIndex] == false)
							{
								ms_iEnemy[i,8] = 0;
							}
						}
						#endregion
						break;
						case 21:
						#region boss c
						{
							// outside dock
							if (ms_iEnemy[i,5] == 0)
							{
								// Boss type 21 has the same layout as boss type 11: wait, release
								// two ENEMYTYPE_LIGHTBALL3 helpers, phase 2, pause 3, phase 4,
								// pause 5 and final state 6.
								ms_iEnemy[i,9] = STGCLEAR_TRIANGLESIZE;

								if (AppMain.ms_iState == (int)AppMain.ST_GAME_BOSSINTRO) ms_iEnemy[i,4] = 0; // reset position
								if (AppMain.ms_iState == (int)AppMain.ST_GAME_BOSSFIGHT) { ms_iEnemy[i,6] = 1; }
							}
							
							// attack
							if (ms_iEnemy[i,5] == 1)
							{
								if (ms_iEnemy[i,7]==1)
								{
									InitEnemy(ENEMYTYPE_LIGHTBALL3,
										ms_iEnemy[i,1],
										ms_iEnemy[i,2],
										-170,0,0);
									InitEnemy(ENEMYTYPE_LIGHTBALL3,
										ms_iEnemy[i,1],
										ms_iEnemy[i,2],
										170,0,0);
								}

								if (ms_iEnemy[i,7]==MAX_BULLETS)
								{
									ms_iEnemy[i,6] = 2;
								}
							}
							
							// first phase
							if (ms_iEnemy[i,5] == 2)
							{
								ms_iEnemy[i,9] = STGCLEAR_TRIANGLESIZE;
								if (ms_iEnemy[i,7]<10 || ms_iEnemy[i,1]>>8<CLEAR_TXT_MARGIN)
								{
									if (ms_iEnemy[i,3]<341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] += 42; } }
								}
								else if (ms_iEnemy[i,1]>>8>STGCLEAR_TRIANGLESIZE)
								{
									if (ms_iEnemy[i,3]>-341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] -= 42; } }
								}
								
								if (ms_iEnemy[i,7]%GAMEOVER_STEPS < 90)
								{
									if (ms_iEnemy[i,7]%STGCLEAR_TRANSITION_FRAMES==0)
									{
										for (int j=0; j<PROGRESSBAR_Y; j+=STGCLEAR_TRANSITION_FRAMES)
										{
											InitEnemyBullet(4,
												ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
												ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
												1023,false,j);
										}
									}
								}
								else
								{
									// sweeping beam
									ms_iEnemy[i,9] = 161;
									// iStep counts frames since the beam part of the cycle began
									// at position 90.
									int iStep = ms_iEnemy[i,7]%GAMEOVER_STEPS-90;
									iStep = iStep*STGCLEAR_TRANSITION_FRAMES/STGCLEAR_TRANSITION_FRAMES;

									// The aim is retaken at cycle positions 90, BLOCKS_SIZEY and
									// 151.
									if (ms_iEnemy[i,7]%GAMEOVER_STEPS == 90 || ms_iEnemy[i,7]%GAMEOVER_STEPS == BLOCKS_SIZEY || ms_iEnemy[i,7]%GAMEOVER_STEPS == 151)
									{
										ms_dEnemyAimAngle[i] = get_angle(
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8));
									}

									// Three segments each fire one kind-3 shot per frame. Below
									// ENEMYTYPE_3ITEMZAKO the angle sweeps up from aim-10 in steps
									// of 2 (iStep 5 gives aim). Between STGCLEAR_TRANSITION_FRAMES
									// and 45 it sweeps down from aim+8. From 61 to 74 it sweeps up
									// from aim-8 to aim+18. ms_iEnemyTrans flips to match each
									// segment.
									if (iStep < ENEMYTYPE_3ITEMZAKO)
									{
										ms_iEnemy[i,9] = 162;
										ms_iEnemyTrans[i] = 0;
										InitEnemyBullet(3,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1023,false,ms_dEnemyAimAngle[i]+(iStep<<1)-10);
									}
									else if (iStep > STGCLEAR_TRANSITION_FRAMES && iStep < 45)
									{
										int iOffset = iStep-STGCLEAR_TRANSITION_FRAMES;
										ms_iEnemy[i,9] = 162;
										ms_iEnemyTrans[i] = 2;
										InitEnemyBullet(3,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1023,false,ms_dEnemyAimAngle[i]+10-(iOffset<<1));
									}
									else if (iStep > 60 && iStep < 75)
									{
										int iOffset = iStep-60;
										ms_iEnemy[i,9] = 162;
										ms_iEnemyTrans[i] = 0;
										InitEnemyBullet(3,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1023,false,ms_dEnemyAimAngle[i]+((iOffset<<1)-10));
									}
								}
								
								// trans at 2/3 of life
								if (ms_iEnemy[i,8]<ms_iBossMaxLifeGauge/3*2)
								{
									// At 2/3 life the boss requests pause state 3.
									ms_iEnemy[i,6] = 3;
									InitEarthQuake(8,true);
									int iScrAdd = ENEMY_DATA[ms_iEnemy[i,0]][5] * ms_fScoreMultiplier / 100;
									ms_iCharScore += iScrAdd;
									InitScoreTxt(ms_iEnemy[i,1],ms_iEnemy[i,2],iScrAdd);
								}
							}
							
							// zip
							if (ms_iEnemy[i,5] == 3 || ms_iEnemy[i,5] == 5)
							{
								ms_iEnemy[i,9] = 162;
								InitExplosion(ms_iEnemy[i,1]-1000+Game.Rand(2000),ms_iEnemy[i,2]-1000+Game.Rand(2000),
									Game.Rand(-1,1),Game.Rand(-1,1),Game.Rand(45,90),1,1);
								if (ms_iEnemy[i,7]==1) SndManager.PlayFX(4,false);
								if (ms_iEnemy[i,7]>STGCLEAR_TRANSITION_FRAMES) ms_iEnemy[i,6] += 1;
							}
							
							// second phase
							if (ms_iEnemy[i,5] == 4)
							{
								// Phase 4 repeats phase 2, but its beam shots carry 1364 instead
								// of 1023 and it heads for state 5 at a third of life.
								ms_iEnemy[i,9] = 161;
								if (ms_iEnemy[i,1]>>8<CLEAR_TXT_MARGIN)
								{
									if (ms_iEnemy[i,3]<341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] += 42; } }
								}
								else if (ms_iEnemy[i,1]>>8>STGCLEAR_TRIANGLESIZE)
								{
									if (ms_iEnemy[i,3]>-341) { if (ms_iEnemy[i,7]%2==0) { ms_iEnemy[i,3] -= 42; } }
								}
								
								if (ms_iEnemy[i,7]%GAMEOVER_STEPS < 90)
								{
									if (ms_iEnemy[i,7]%STGCLEAR_TRANSITION_FRAMES==0)
									{
										for (int j=0; j<PROGRESSBAR_Y; j+=STGCLEAR_TRANSITION_FRAMES)
										{
											InitEnemyBullet(4,
												ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
												ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
												1023,false,j);
										}
									}
								}
								else
								{
									// sweeping beam
									ms_iEnemy[i,9] = 161;
									int iStep = ms_iEnemy[i,7]%GAMEOVER_STEPS-90;
									iStep = iStep*STGCLEAR_TRANSITION_FRAMES/STGCLEAR_TRANSITION_FRAMES;

									if (ms_iEnemy[i,7]%GAMEOVER_STEPS == 90 || ms_iEnemy[i,7]%GAMEOVER_STEPS == BLOCKS_SIZEY || ms_iEnemy[i,7]%GAMEOVER_STEPS == 151)
									{
										ms_dEnemyAimAngle[i] = get_angle(
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8));
									}

									if (iStep < ENEMYTYPE_3ITEMZAKO)
									{
										ms_iEnemy[i,9] = 162;
										ms_iEnemyTrans[i] = 0;
										InitEnemyBullet(3,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]+(iStep<<1)-10);
									}
									else if (iStep > STGCLEAR_TRANSITION_FRAMES && iStep < 45)
									{
										int iOffset = iStep-STGCLEAR_TRANSITION_FRAMES;
										ms_iEnemy[i,9] = 162;
										ms_iEnemyTrans[i] = 2;
										InitEnemyBullet(3,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]+10-(iOffset<<1));
									}
									else if (iStep > 60 && iStep < 75)
									{
										int iOffset = iStep-60;
										ms_iEnemy[i,9] = 162;
										ms_iEnemyTrans[i] = 0;
										InitEnemyBullet(3,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1364,false,ms_dEnemyAimAngle[i]+((iOffset<<1)-10));
									}
								}
								
								// trans at 1/3 of life
								if (ms_iEnemy[i,8]<ms_iBossMaxLifeGauge/3)
								{
									ms_iEnemy[i,6] = 5;
									InitEarthQuake(8,true);
									int iScrAdd = ENEMY_DATA[ms_iEnemy[i,0]][5] * ms_fScoreMultiplier / 100;
									ms_iCharScore += iScrAdd;
									InitScoreTxt(ms_iEnemy[i,1],ms_iEnemy[i,2],iScrAdd);
								}

								// This is set after the sweep, so in phase 4 the heading from vx
								// overrides the segment's ms_iEnemyTrans on every frame.
								ms_iEnemyTrans[i] = ms_iEnemy[i,3]>0 ? 0 : 2;
							}

							// last phase
							if (ms_iEnemy[i,5] == 6)
							{
								if (AppMain.ms_iFrame%6 == 0)
									InitLight(ms_iEnemy[i,1],ms_iEnemy[i,2],250-Game.Rand(500),250-Game.Rand(500),255,EBULLET_COLOR[2][1]);
								
								ms_iEnemy[i,9] = 162;
								
								ms_iEnemy[i,4] = ms_iEnemy[i,3] = 0;
								
								if (ms_iEnemy[i,7]%10 == 0)
								{
									for (int j=0; j<PROGRESSBAR_Y; j+=24)
									{
										// Every 10 frames two rings with step 24 go out, one
										// shifted by +counter and the other by -counter, so they
										// turn in opposite directions.
										InitEnemyBullet(3,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1023,false,j+ms_iEnemy[i,7]);
										
										// look around
										InitEnemyBullet(3,
											ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
											ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
											1023,false,j+PROGRESSBAR_Y-ms_iEnemy[i,7]);
									}
								}
							}
						}
						#endregion
						break;
					}
							
					// update position
					ms_iEnemy[i,1] += ms_iEnemy[i,3];
					// Velocities are added after the type logic, so a speed set this frame already
					// moves the enemy. A y whose whole-pixel part passes 992 (512*2-32) frees the
					// slot.
					ms_iEnemy[i,2] += ms_iEnemy[i,4];
					
					// destroy if out of playfield
					if (ms_iEnemy[i,2]>>8>512*2-32) { ms_bEnemyActive[i] = false; }
					
					// if dead, explode, give score and destroy
					if (ms_iEnemy[i,8]<=0)
					{
						// score
						int iScrAdd = ENEMY_DATA[ms_iEnemy[i,0]][5] * ms_fScoreMultiplier / 100;
						// A life of 0 or less starts the death sequence. It adds a score using the
						// same integer percentage as the phase bonuses and shows a label at the
						// enemy's position.
						ms_iCharScore += iScrAdd;
						InitScoreTxt(ms_iEnemy[i,1],ms_iEnemy[i,2],iScrAdd);
						
						// Column 7 of the type's ENEMY_DATA row selects the ENEMY_EXPLOSSION row,
						// so several types can share one explosion style.
						int enemyIndex = ENEMY_DATA[ms_iEnemy[i,0]][7];

						// explode
						for (int j=0; j<ENEMY_EXPLOSSION[enemyIndex][4]; j++)
						{
							// ENEMY_EXPLOSSION column 4 gives the number of explosions. Each gets
							// a random offset of up to column 0 either way, random velocities up
							// to column 1, a Game.Rand value between columns 2 and 3, j times
							// column 5, and column 6.
							InitExplosion(
								ms_iEnemy[i,1]+(ENEMY_EXPLOSSION[enemyIndex][0]-Game.Rand(ENEMY_EXPLOSSION[enemyIndex][0]<<1)),
								ms_iEnemy[i,2]+(ENEMY_EXPLOSSION[enemyIndex][0]-Game.Rand(ENEMY_EXPLOSSION[enemyIndex][0]<<1)),
								ENEMY_EXPLOSSION[enemyIndex][1]-Game.Rand(ENEMY_EXPLOSSION[enemyIndex][1]<<1),
								ENEMY_EXPLOSSION[enemyIndex][1]-Game.Rand(ENEMY_EXPLOSSION[enemyIndex][1]<<1),
								Game.Rand(ENEMY_EXPLOSSION[enemyIndex][2],ENEMY_EXPLOSSION[enemyIndex][3]),
								j*ENEMY_EXPLOSSION[enemyIndex][5],
								ENEMY_EXPLOSSION[enemyIndex][6]);
						}
						
						// expand circle
						int iCircleIndex = ENEMY_DATA[ms_iEnemy[i,0]][0]==ESIZE_SMALL<<8?CIRCLE_SMALL:CIRCLE_BIG;
						// The circle is only small when ENEMY_DATA column 0 equals ESIZE_SMALL<<8;
						// any other size gets CIRCLE_BIG.
						InitExpandingCircle(ms_iEnemy[i,1],ms_iEnemy[i,2],iCircleIndex);
						
						// fx
						if (ENEMY_EXPLOSSION[enemyIndex][6] == 0 && ENEMY_EXPLOSSION[enemyIndex][3] == 128+8) // big explosion
						{
							// Sound 5 plays when explosion column 6 is 0 and column 3 is 136
							// (128+8), sound 6 for other rows with column 6 at 0, and sound 4
							// otherwise.
							SndManager.PlayFX(5,false);
						}
						else if (ENEMY_EXPLOSSION[enemyIndex][6] == 0)
						{
							SndManager.PlayFX(6,false);
						}
						else SndManager.PlayFX(4,false);
						
						if (ms_iEnemy[i,0]==2 || ms_iEnemy[i,0]==16)
						{
							// Types 2 and 16 release a last kind-5 shot as they die.
							InitEnemyBullet(5, 
								ms_iEnemy[i,1]+(ENEMY_DATA[ms_iEnemy[i,0]][2]<<8),
								ms_iEnemy[i,2]+(ENEMY_DATA[ms_iEnemy[i,0]][3]<<8),
								1705,true,0);
						}
						
						// pow
						ms_bEnemyActive[i] = false;
						
						// power up
						if (ms_iEnemy[i,0]==1 || ms_iEnemy[i,0]==7 || ms_iEnemy[i,0]==ENEMYTYPE_3ITEMZAKO)
							InitPowerUp(PWUPTYPE_PWUP,ms_iEnemy[i,1],ms_iEnemy[i,2],1);
						
						// earthquake on some states
						if (ms_iEnemy[i,0]==3 || ms_iEnemy[i,0]==8 ||
							ms_iEnemy[i,0]==ENEMYTYPE_BIGSHIP3A || ms_iEnemy[i,0]==ENEMYTYPE_BIGSHIP3B || ms_iEnemy[i,0]==ENEMYTYPE_LIGHTBALL2A || ms_iEnemy[i,0]==ENEMYTYPE_LIGHTBALL3 ||
							ms_iEnemy[i,0]==5 ||
							ms_iEnemy[i,0]==ENEMYTYPE_BOSSSTG2 || ms_iEnemy[i,0]==ENEMYTYPE_BOSSSTG3)
						{ InitEarthQuake(8,true); }

						// boss
						if (ms_iEnemy[i,0]==5 || ms_iEnemy[i,0]==ENEMYTYPE_BOSSSTG2 || ms_iEnemy[i,0]==ENEMYTYPE_BOSSSTG3)
						{
							// Killing boss type 5, ENEMYTYPE_BOSSSTG2 or ENEMYTYPE_BOSSSTG3 asks
							// AppMain for a state change. It also marks every enemy bullet slot
							// destroyed and clears its column 5.
							AppMain.RequestStateChange(MAX_ENEMIES);
							// destroy enemy bullets
							for (int d=0; d<MAX_ESHOOTS; d++)
							{ ms_bEBulletDestroyed[d] = true; ms_EBullet[d,5] = 0; }
						}
					}
					
					// check trans
					if (ms_iEnemy[i,5] != ms_iEnemy[i,6])
					{
						// The requested state is applied only here, after everything else for this
						// enemy, and the counter restarts so the next frame reads 1.
						ms_iEnemy[i,5] = ms_iEnemy[i,6];
						ms_iEnemy[i,7] = 0;
					}
					
					#region find closest targets
					// Only vulnerable enemies count. The first one found seeds all three indices,
					// so the later comparisons always read a real row.
					if (ms_bEnemyVulnerable[i])
					{
						if (ms_iNearestEnemy_X == -1)
						{
							ms_iNearestEnemy_X = i;
							ms_iNearestEnemy_Y = i;
							ms_iNearestEnemy = i;
						}
						else
						{
							// Horizontal target: the smallest distance between x and ms_iCharX
							// wins, and ties keep the earlier slot.
							if (Math.Abs(ms_iEnemy[i,1]-ms_iCharX) < Math.Abs(ms_iEnemy[ms_iNearestEnemy_X,1]-ms_iCharX))
							{ ms_iNearestEnemy_X = i; }
							
							// Vertical target: the largest y wins, whatever the player's position.
							if (ms_iEnemy[i,2] > ms_iEnemy[ms_iNearestEnemy_Y,2])
							{ ms_iNearestEnemy_Y = i; }
							
							// Overall target: the smallest get_dist to the player wins, with
							// arguments passed as both x values, then both y values.
							if (get_dist(ms_iCharX,ms_iEnemy[i,1],ms_iCharY,ms_iEnemy[i,2]) < get_dist(ms_iCharX,ms_iEnemy[ms_iNearestEnemy,1],ms_iCharY,ms_iEnemy[ms_iNearestEnemy,2]))
							{ ms_iNearestEnemy = i; }
						}
					}
					#endregion
					#endregion
				}
			}

			#region spawn enemies
			// No enemies spawn while ms_iGameMode is 2.
			if (ms_iGameMode != 2)
			{
				// ENEMY_SPAWN rows are consumed in order from ms_iEnemySpawnIndex. Each pass
				// spawns the row at that index while its column 0 is at or below ms_iScrollY, and
				// stops at the first row not yet reached. Rows sharing a threshold therefore spawn
				// in the same frame. The loop bound stops before the table's last row.
				for (int i=ms_iEnemySpawnIndex; i<(ENEMY_SPAWN.Length-1); i++)
				{
					if (ENEMY_SPAWN[ms_iEnemySpawnIndex][0] <= ms_iScrollY)
					{
						// The row supplies the type (column 5), the position (columns 1 and 2),
						// two more values in the same places as the helper spawns' velocities
						// (columns 3 and 4) and a last argument (column 6).
						InitEnemy(ENEMY_SPAWN[ms_iEnemySpawnIndex][5],ENEMY_SPAWN[ms_iEnemySpawnIndex][1],ENEMY_SPAWN[ms_iEnemySpawnIndex][2],
									ENEMY_SPAWN[ms_iEnemySpawnIndex][3],ENEMY_SPAWN[ms_iEnemySpawnIndex][4],
									ENEMY_SPAWN[ms_iEnemySpawnIndex][6]);
						// Advancing the index makes each row spawn at most once.
						ms_iEnemySpawnIndex += 1;
					}
					else break;
				}
			}
			#endregion
			
		}
	}
}

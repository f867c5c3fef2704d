-- The game's fixed data (app.gamedata): one table per fixed model in ZALNOLOR.Models.DB (those not named User*),
-- named by its [Table] and [Column] attributes, and the fewest rows with which every job runs.
-- SQLiteDatabaseService runs this script on an empty app.gamedata and attaches it to the save's connection.
-- Timers are seconds of game time; a frame is 0.02 s.

-- general_config / initial_config: tap counts, desk count, and the visitor/news/quest timers (seconds of game time, kept short so a run meets every visitor within a few hundred frames); the starting purse and the first hire.
CREATE TABLE general_config (
    general_config_id integer primary key autoincrement,
    "key" varchar,
    "value" integer
);
CREATE TABLE initial_config (
    initial_config_id integer primary key autoincrement,
    initial_coin integer,
    initial_gem integer,
    initial_intel integer,
    first_gacha_henchman_id integer,
    initial_mission_profit_count integer
);
INSERT INTO general_config ("key", "value") VALUES
    ('HenchmanSpotMax', 4),
    ('IntelTapCountMin', 3),
    ('IntelTapCountMax', 5),
    ('GemTapCountMin', 8),
    ('GemTapCountMax', 10),
    ('PlayerDisablePeriod', 3),
    ('NewsCooldownTime', 3),
    ('EvilLeaderMinCooldownTime', 3),
    ('EvilLeaderMaxCooldownTime', 5),
    ('EvilLeaderDuration', 10),
    ('EvilLeaderIndexUp', 1),
    ('EvilLeaderIndexDown', 1),
    ('SalesmanCooldownTime', 3),
    ('SalesmanPeriod', 10),
    ('RecommendHenchmanCooldownTime', 3),
    ('RecommendHenchmanPeriod', 10),
    ('MailCooldownTime', 3),
    ('AdsGemCooldownTime', 5),
    ('DynamicQuestRefreshPeriod', 5),
    ('QuestSelectHenchmanGem', 5),
    ('GachaPhaseTokenAmount', 3),
    ('DistinctGachaEventItemMin', 2),
    ('DistinctGachaEventItemMax', 3);
INSERT INTO initial_config (initial_config_id, initial_coin, initial_gem, initial_intel, first_gacha_henchman_id, initial_mission_profit_count) VALUES
    (1, 1000, 50, 0, 1, 2);

-- player_skill / player_skill_level: boss tap 101, vault cap 102, intel and gem tap skills 103/104, active skills 201-203 (level 1 free so they start usable), trading licences 301/302 (read by share limits); every skill has a level 1 row.
CREATE TABLE player_skill (
    player_skill_id integer primary key autoincrement,
    "order" integer,
    name varchar,
    display_name varchar,
    description varchar,
    icon varchar,
    player_skill_type varchar,
    require_player_skill_id integer,
    require_player_skill_level integer
);
CREATE TABLE player_skill_level (
    player_skill_upgrade_id integer primary key autoincrement,
    player_skill_id integer,
    level integer,
    upgrade_currency_type varchar,
    upgrade_currency_cost bigint,
    amount float,
    duration integer,
    cooldown_time integer
);
INSERT INTO player_skill (player_skill_id, "order", name, display_name, description, icon, player_skill_type, require_player_skill_id, require_player_skill_level) VALUES
    (101, 1, 'BossTap', 'Boss Tap', 'Coins earned per tap.', 'icon_skill_101', 'Passive', 0, 0),
    (102, 2, 'OfflineCoinCap', 'Vault', 'Most coins the vault keeps while you are away.', 'icon_skill_102', 'Passive', 101, 1),
    (103, 3, 'EarnIntel', 'Informants', 'Fewer taps per intel.', 'icon_skill_103', 'Passive', 101, 2),
    (104, 4, 'EarnGem', 'Gem Sense', 'Fewer taps per gem.', 'icon_skill_104', 'Passive', 103, 1),
    (201, 5, 'MassiveCoin', 'Massive Coin', 'A pile of coins when the skill ends.', 'icon_skill_201', 'Active', 0, 0),
    (202, 6, 'HenchmanBuff', 'Pep Talk', 'Henchmen earn more while active.', 'icon_skill_202', 'Active', 0, 0),
    (203, 7, 'HenchmanAccuracy', 'Sharp Eyes', 'Trades and quests are more accurate while active.', 'icon_skill_203', 'Active', 0, 0),
    (301, 8, 'StockTradingLicense', 'Stock Licence', 'Hold more shares of each stock.', 'icon_skill_301', 'Investment', 0, 0),
    (302, 9, 'ResourceTradingLicense', 'Resource Licence', 'Hold more shares of each resource.', 'icon_skill_302', 'Investment', 0, 0);
INSERT INTO player_skill_level (player_skill_id, level, upgrade_currency_type, upgrade_currency_cost, amount, duration, cooldown_time) VALUES
    (101, 1, 'Coin', 0, 5, 0, 0),
    (101, 2, 'Coin', 100, 10, 0, 0),
    (101, 3, 'Coin', 500, 20, 0, 0),
    (102, 1, 'Coin', 0, 10000, 0, 0),
    (102, 2, 'Coin', 1000, 50000, 0, 0),
    (103, 1, 'Intel', 10, 20, 0, 0),
    (103, 2, 'Intel', 50, 40, 0, 0),
    (104, 1, 'Intel', 20, 20, 0, 0),
    (104, 2, 'Intel', 100, 40, 0, 0),
    (201, 1, 'Gem', 0, 500, 3, 10),
    (201, 2, 'Gem', 10, 2000, 3, 10),
    (202, 1, 'Gem', 0, 50, 5, 10),
    (202, 2, 'Gem', 10, 100, 5, 10),
    (203, 1, 'Gem', 0, 10, 5, 10),
    (203, 2, 'Gem', 10, 20, 5, 10),
    (301, 1, 'Coin', 500, 50, 0, 0),
    (301, 2, 'Coin', 2000, 100, 0, 0),
    (302, 1, 'Coin', 1000, 50, 0, 0),
    (302, 2, 'Coin', 4000, 100, 0, 0);

-- henchman and its configs: ranks 1-3 in two growth types (upgrade levels 1-3), rank odds and trade weights per rank, trade/agent/sleep cadence per number of seated henchmen (agents 10-15 s apart: longer than the Evil Leader's 5 s walk-in after the tutorial's agent, short enough to come while a 60 s quest has 45 s left), coin hire prices, three henchman skills with a row for each skill level 1-5 (a duplicate hire raises it); 5 is the advisor's pick (recommend_gem), 6 and 7 are event-only.
CREATE TABLE henchman (
    henchman_id integer primary key autoincrement,
    name varchar,
    henchman_type varchar,
    growth_type varchar,
    rank integer,
    platform varchar,
    body varchar,
    earn_coin_period integer,
    earn_intel_period integer,
    earn_gem_period integer,
    gem_chance float,
    hit_period float,
    crit_chance float,
    bonus_accuracy_multiplier float,
    trade_success_intel_multiplier float,
    trade_fail_intel_multiplier float,
    fail_disable_period integer,
    recover_period integer,
    movement_speed float,
    recommend_gem integer,
    frenzy_chance float
);
CREATE TABLE henchman_upgrade (
    henchman_upgrade_id integer primary key autoincrement,
    growth_type varchar,
    level integer,
    earn_coin integer,
    earn_intel integer,
    accuracy float,
    health integer,
    combat_min integer,
    combat_max integer,
    upgrade_currency_type varchar,
    upgrade_currency_cost bigint,
    agent_combat_multiplier float
);
CREATE TABLE henchman_rank_config (
    rank integer primary key,
    coin_gacha_chance float,
    gem_gacha_chance float,
    mission_coin_weight integer,
    mission_gem_weight integer,
    mission_resource_weight integer,
    mission_blueprint_weight integer,
    mission_min_coin_portion float,
    mission_max_coin_portion float,
    mission_min_coin_cap bigint,
    mission_max_coin_cap bigint,
    mission_min_buy_in_gem integer,
    mission_max_buy_in_gem integer,
    mission_recover_gem integer
);
CREATE TABLE henchman_count_config (
    henchman_count_config_id integer primary key autoincrement,
    active_henchman_count integer,
    next_start_mission_time integer,
    next_finish_mission_time integer,
    agent_visit_period_min integer,
    agent_visit_period_max integer,
    henchman_sleep_cooldown_time integer
);
CREATE TABLE coin_gacha_config (
    coin_gacha_config_id integer primary key autoincrement,
    coin_gacha_count integer,
    gacha_coin bigint
);
CREATE TABLE henchman_skill (
    henchman_skill_id integer primary key autoincrement,
    name varchar,
    description varchar,
    icon varchar
);
CREATE TABLE henchman_skill_level (
    henchman_skill_level_id integer primary key autoincrement,
    henchman_id integer,
    henchman_skill_id integer,
    display_skill_name varchar,
    level integer,
    amount float
);
INSERT INTO henchman (henchman_id, name, henchman_type, growth_type, rank, platform, body, earn_coin_period, earn_intel_period, earn_gem_period, gem_chance, hit_period, crit_chance, bonus_accuracy_multiplier, trade_success_intel_multiplier, trade_fail_intel_multiplier, fail_disable_period, recover_period, movement_speed, recommend_gem, frenzy_chance) VALUES
    (1, 'Vinnie', 'Coin', 'Normal', 1, 'All', '1', 2, 4, 10, 0.1, 0.5, 0.1, 1.2, 0.5, 0.2, 3, 5, 100, 0, 0.2),
    (2, 'Lou', 'Intel', 'Normal', 1, 'All', '2', 2, 4, 10, 0.1, 0.5, 0.1, 1.2, 0.5, 0.2, 3, 5, 100, 0, 0.2),
    (3, 'Marco', 'Combat', 'Normal', 2, 'All', '3', 2, 4, 10, 0.15, 0.5, 0.15, 1.2, 0.5, 0.2, 3, 5, 100, 0, 0.2),
    (4, 'Sal', 'Coin', 'Elite', 2, 'All', '4', 2, 4, 10, 0.15, 0.5, 0.1, 1.3, 0.5, 0.2, 3, 5, 100, 0, 0.25),
    (5, 'Dominic', 'Intel', 'Elite', 3, 'All', '5', 2, 4, 10, 0.2, 0.5, 0.2, 1.3, 0.6, 0.2, 3, 5, 110, 30, 0.3),
    (6, 'Frankie', 'Combat', 'Elite', 3, 'All', '6', 2, 4, 10, 0.2, 0.4, 0.2, 1.3, 0.6, 0.2, 3, 5, 110, 0, 0.3),
    (7, 'Bruno', 'Coin', 'Elite', 2, 'All', '7', 2, 4, 10, 0.15, 0.5, 0.1, 1.3, 0.5, 0.2, 3, 5, 100, 0, 0.25);
INSERT INTO henchman_upgrade (growth_type, level, earn_coin, earn_intel, accuracy, health, combat_min, combat_max, upgrade_currency_type, upgrade_currency_cost, agent_combat_multiplier) VALUES
    ('Normal', 1, 5, 1, 0.5, 100, 10, 15, 'Coin', 0, 1.0),
    ('Normal', 2, 8, 2, 0.55, 120, 12, 18, 'Coin', 200, 1.0),
    ('Normal', 3, 12, 3, 0.6, 150, 15, 22, 'Coin', 800, 1.0),
    ('Elite', 1, 10, 2, 0.6, 150, 15, 25, 'Coin', 0, 1.0),
    ('Elite', 2, 15, 3, 0.65, 180, 18, 30, 'Coin', 500, 1.0),
    ('Elite', 3, 22, 5, 0.7, 220, 22, 36, 'Coin', 2000, 1.0);
INSERT INTO henchman_rank_config (rank, coin_gacha_chance, gem_gacha_chance, mission_coin_weight, mission_gem_weight, mission_resource_weight, mission_blueprint_weight, mission_min_coin_portion, mission_max_coin_portion, mission_min_coin_cap, mission_max_coin_cap, mission_min_buy_in_gem, mission_max_buy_in_gem, mission_recover_gem) VALUES
    (1, 0.6, 0.2, 60, 10, 20, 10, 0.1, 0.2, 100, 1000, 1, 3, 5),
    (2, 0.3, 0.5, 50, 15, 20, 15, 0.15, 0.25, 200, 2000, 2, 4, 5),
    (3, 0.1, 0.3, 40, 20, 20, 20, 0.2, 0.3, 500, 5000, 3, 5, 5);
INSERT INTO henchman_count_config (active_henchman_count, next_start_mission_time, next_finish_mission_time, agent_visit_period_min, agent_visit_period_max, henchman_sleep_cooldown_time) VALUES
    (1, 5, 5, 10, 15, 20),
    (2, 4, 4, 10, 15, 20),
    (3, 3, 3, 10, 15, 20),
    (4, 3, 3, 10, 15, 20);
INSERT INTO coin_gacha_config (coin_gacha_count, gacha_coin) VALUES
    (0, 100),
    (1, 300),
    (2, 1000);
INSERT INTO henchman_skill (henchman_skill_id, name, description, icon) VALUES
    (101, 'EarnBoost', 'This henchman earns more.', 'icon_henchman_skill_101'),
    (108, 'BossTapUp', 'The boss earns more per tap.', 'icon_henchman_skill_108'),
    (112, 'AccuracyUp', 'This henchman trades more accurately.', 'icon_henchman_skill_112');
INSERT INTO henchman_skill_level (henchman_id, henchman_skill_id, display_skill_name, level, amount) VALUES
    (1, 108, 'Cheerleader', 1, 5),
    (1, 108, 'Cheerleader', 2, 10),
    (1, 108, 'Cheerleader', 3, 15),
    (1, 108, 'Cheerleader', 4, 20),
    (1, 108, 'Cheerleader', 5, 25),
    (3, 101, 'Hard Worker', 1, 10),
    (3, 101, 'Hard Worker', 2, 20),
    (3, 101, 'Hard Worker', 3, 30),
    (3, 101, 'Hard Worker', 4, 40),
    (3, 101, 'Hard Worker', 5, 50),
    (5, 112, 'Insider', 1, 5),
    (5, 112, 'Insider', 2, 10),
    (5, 112, 'Insider', 3, 15),
    (5, 112, 'Insider', 4, 20),
    (5, 112, 'Insider', 5, 25);

-- mission / mission_zone / player_investment(_pattern): one trade of each kind (coin stock, gem stock, resource 201, blueprint for decoration 6); a zone row for every rounded accuracy 0.00-0.95 the rules can look up; two stocks and a resource, two price patterns each (a pattern change needs another one).
CREATE TABLE mission (
    mission_id integer primary key autoincrement,
    mission_type varchar,
    currency_type varchar,
    mission_name varchar,
    investment_icon varchar,
    decoration_id integer,
    blueprint_coin_portion float,
    resource_id integer,
    resource_share_count_min integer,
    resource_share_count_max integer,
    resource_share_price integer
);
CREATE TABLE mission_zone (
    mission_zone_id integer primary key autoincrement,
    accuracy float,
    zone1 float,
    zone2 float,
    zone3 float,
    zone4 float
);
CREATE TABLE player_investment (
    player_investment_id integer primary key autoincrement,
    investment_name varchar,
    investment_description varchar,
    icon varchar,
    investment_type varchar,
    unlock_currency_type varchar,
    unlock_currency_amount bigint,
    unit_max_price float,
    unit_min_price float,
    change_price_unit float,
    unit_per_share integer,
    max_share_count integer,
    investment_refresh_time integer
);
CREATE TABLE player_investment_pattern (
    player_investment_pattern_id integer primary key autoincrement,
    investment_id integer,
    pattern integer,
    up_chance float,
    change_price_bound integer,
    refresh_count integer,
    weight integer
);
INSERT INTO mission (mission_id, mission_type, currency_type, mission_name, investment_icon, decoration_id, blueprint_coin_portion, resource_id, resource_share_count_min, resource_share_count_max, resource_share_price) VALUES
    (1, 'Stock', 'Coin', 'Hot Tip', 'icon_stock_coin', 0, 0, 0, 0, 0, 0),
    (2, 'Stock', 'Gem', 'Gem Smuggling', 'icon_stock_gem', 0, 0, 0, 0, 0, 0),
    (3, 'Resource', 'Coin', 'Oil Barrels', 'icon_resource_201', 0, 0, 201, 2, 5, 20),
    (4, 'Blueprint', 'Coin', 'Stolen Map', 'icon_blueprint', 6, 0.1, 0, 0, 0, 0);
WITH RECURSIVE step(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM step WHERE i < 95)
INSERT INTO mission_zone (accuracy, zone1, zone2, zone3, zone4)
    SELECT i / 100.0, (1 - i / 100.0) / 2, (1 - i / 100.0) / 2, i / 100.0 * 0.7, i / 100.0 * 0.3 FROM step;
INSERT INTO player_investment (player_investment_id, investment_name, investment_description, icon, investment_type, unlock_currency_type, unlock_currency_amount, unit_max_price, unit_min_price, change_price_unit, unit_per_share, max_share_count, investment_refresh_time) VALUES
    (101, 'ACME Corp', 'A safe stock for a first deal.', 'icon_stock_101', 'Stock', 'Coin', 0, 3, 1, 0.5, 10, 10, 5),
    (102, 'Evil Bank', 'Pricier and jumpier.', 'icon_stock_102', 'Stock', 'Coin', 500, 6, 2, 1, 10, 10, 5),
    (201, 'Black Gold', 'Oil, straight from the ground.', 'icon_resource_201', 'Resource', 'Coin', 1000, 30, 10, 5, 1, 20, 5);
INSERT INTO player_investment_pattern (investment_id, pattern, up_chance, change_price_bound, refresh_count, weight) VALUES
    (101, 1, 0.7, 2, 5, 1),
    (101, 2, 0.3, 2, 5, 1),
    (102, 1, 0.7, 2, 5, 1),
    (102, 2, 0.3, 2, 5, 1),
    (201, 1, 0.7, 2, 5, 1),
    (201, 2, 0.3, 2, 5, 1);

-- decoration / event_item: three spot types (BossSpot, Plant, Painting), each with a Default first item the spot starts with; two salesman items (coin, and gem: even at his best discount dearer than the 50 starting gems), a blueprint item, earning items (coin, gem, intel) and event 1 (henchman 6, decoration 7, bonus henchman 7).
CREATE TABLE decoration (
    decoration_id integer primary key autoincrement,
    sequence integer,
    name varchar,
    description varchar,
    decoration_type varchar,
    image varchar,
    prefab varchar,
    can_remove integer,
    "default" integer,
    require_blueprint_count integer,
    prerequisite_quest_id integer,
    currency_type varchar,
    currency_amount bigint,
    salesman_only integer,
    salesman_weight integer,
    salesman_min_discount float,
    salesman_max_discount float,
    salesman_dialog varchar,
    earn_currency_type varchar,
    earn_currency_amount integer,
    earn_cooldown_time integer
);
CREATE TABLE event_item (
    event_item_id integer primary key autoincrement,
    event_id integer,
    event_item_type varchar,
    reference_id integer,
    rarity varchar,
    weight integer
);
INSERT INTO decoration (decoration_id, sequence, name, description, decoration_type, image, prefab, can_remove, "default", require_blueprint_count, prerequisite_quest_id, currency_type, currency_amount, salesman_only, salesman_weight, salesman_min_discount, salesman_max_discount, salesman_dialog, earn_currency_type, earn_currency_amount, earn_cooldown_time) VALUES
    (1, 1, 'Old Desk', 'Where it all begins.', 'BossSpot', 'desk_old', 'desk_old', 0, 1, 0, 0, 'Coin', 0, 0, 0, 1, 1, '', '', 0, 0),
    (2, 2, 'Gold Desk', 'A desk fit for a tycoon.', 'BossSpot', 'desk_gold', 'desk_gold', 0, 0, 0, 0, 'Coin', 500, 0, 10, 0.5, 0.8, 'Solid gold, boss. Well, gold paint.', 'Coin', 5, 3),
    (3, 3, 'Fern', 'It came with the office.', 'Plant', 'plant_fern', 'plant_fern', 1, 1, 0, 0, 'Coin', 0, 0, 0, 1, 1, '', '', 0, 0),
    (4, 4, 'Money Tree', 'Grows a gem now and then.', 'Plant', 'plant_money_tree', 'plant_money_tree', 1, 0, 0, 0, 'Gem', 100, 0, 10, 0.6, 0.8, 'Water it and watch the gems grow.', 'Gem', 1, 10),
    (5, 5, 'Blank Frame', 'An empty frame.', 'Painting', 'painting_blank', 'painting_blank', 1, 1, 0, 0, 'Coin', 0, 0, 0, 1, 1, '', '', 0, 0),
    (6, 6, 'Secret Map', 'Pieced together from blueprints.', 'Painting', 'painting_map', 'painting_map', 1, 0, 2, 1, 'Coin', 300, 0, 0, 1, 1, '', 'Intel', 2, 3),
    (7, 7, 'Event Orchid', 'Only found in the event.', 'Plant', 'plant_orchid', 'plant_orchid', 1, 0, 0, 0, 'PhaseToken', 3, 0, 0, 1, 1, '', '', 0, 0);
INSERT INTO event_item (event_id, event_item_type, reference_id, rarity, weight) VALUES
    (1, 'Henchman', 6, 'Rare', 50),
    (1, 'Decoration', 7, 'Common', 50),
    (1, 'Henchman', 7, 'Bonus', 0);

-- evil_leader / agent / mail: coin targets by index 1-3 (step limits keep the next leader within 1-3), a tutorial-only agent 1 and agent 2 for the quests' continent (as quick and sharp as a henchman: a fair fight), and the mailman's gifts (coins, gems, two buffs, a video gem mail).
CREATE TABLE evil_leader (
    "index" integer primary key autoincrement,
    require_amount bigint,
    step_up_limit integer
);
CREATE TABLE agent (
    agent_id integer primary key autoincrement,
    name varchar,
    continent varchar,
    health_min_multiplier float,
    health_max_multiplier float,
    combat_min_multiplier float,
    combat_max_multiplier float,
    hit_period float,
    crit_chance float,
    payout_currency_type varchar,
    payout_currency_amount bigint,
    weight integer,
    prerequisite_quest_id integer,
    tutorial_only integer
);
CREATE TABLE mail (
    mail_id integer primary key autoincrement,
    description varchar,
    mail_type varchar,
    watch_ads integer,
    amount float,
    min_coin_cap bigint,
    max_coin_cap bigint,
    duration integer,
    weight integer
);
INSERT INTO evil_leader ("index", require_amount, step_up_limit) VALUES
    (1, 100, 1),
    (2, 500, 1),
    (3, 2000, 0);
INSERT INTO agent (agent_id, name, continent, health_min_multiplier, health_max_multiplier, combat_min_multiplier, combat_max_multiplier, hit_period, crit_chance, payout_currency_type, payout_currency_amount, weight, prerequisite_quest_id, tutorial_only) VALUES
    (1, 'Rookie Agent', 'Asia', 0.5, 0.6, 0.3, 0.4, 0.8, 0.05, 'Gem', 5, 0, 0, 1),
    (2, 'Agent Smith', 'Asia', 0.8, 1.2, 0.8, 1.2, 0.5, 0.15, 'Gem', 10, 10, 0, 0);
INSERT INTO mail (mail_id, description, mail_type, watch_ads, amount, min_coin_cap, max_coin_cap, duration, weight) VALUES
    (1, 'A bag of coins.', 'CoinDrop', 0, 0.2, 100, 1000, 0, 40),
    (2, 'A few gems.', 'GemDrop', 0, 2, 0, 0, 0, 30),
    (3, 'Tips for a major trade.', 'MajorTrade', 0, 0.5, 0, 0, 10, 15),
    (4, 'An intern who taps for you.', 'AutoEarnCoin', 0, 2, 0, 0, 10, 15),
    (5, 'Watch a video for gems.', 'GemDrop', 1, 5, 0, 0, 0, 10);

-- quest / quest_task / quest_task_type / quest_slot / dynamic_quest / rush_gem_config / achievement: a main chain of three (quest 1 is the tutorial's stock quest, sure to succeed; quests 1 and 3 and dynamic quest 2 last 60 s so an agent can come during them: the first agent comes during quest 1), three dynamic quests for slots 2 and 3, rush prices, and a tier for every achievement type the rules count (two for TapCount).
CREATE TABLE quest (
    quest_id integer primary key autoincrement,
    prerequisite_quest_id integer,
    name varchar,
    description varchar,
    success_text varchar,
    fail_text varchar,
    continent varchar,
    icon varchar,
    coin_reward bigint,
    intel_reward integer,
    gem_reward integer,
    phase_token_reward integer,
    reward_henchman_id integer,
    start_currency_type varchar,
    start_currency_amount bigint,
    start_period integer,
    henchman_rank integer,
    override_accuracy float
);
CREATE TABLE quest_task (
    quest_task_id integer primary key autoincrement,
    quest_id integer,
    dynamic_quest_id integer,
    task_type varchar,
    reference_value bigint
);
CREATE TABLE quest_task_type (
    quest_task_type_id integer primary key autoincrement,
    quest_type varchar,
    task_type varchar,
    description varchar,
    icon varchar
);
CREATE TABLE quest_slot (
    slot integer primary key,
    quest_slot_type varchar,
    prerequisite_quest_id integer
);
CREATE TABLE dynamic_quest (
    dynamic_quest_id integer primary key autoincrement,
    prerequisite_quest_id integer,
    name varchar,
    description varchar,
    success_text varchar,
    fail_text varchar,
    continent varchar,
    icon varchar,
    coin_reward bigint,
    intel_reward integer,
    gem_reward integer,
    phase_token_reward integer,
    reward_henchman_id integer,
    start_currency_type varchar,
    start_currency_amount bigint,
    start_period integer,
    henchman_rank integer
);
CREATE TABLE rush_gem_config (
    rush_gem_config_id integer primary key autoincrement,
    max_period integer,
    gem_multiplier float
);
CREATE TABLE achievement (
    achievement_id integer primary key autoincrement,
    social_achievement_id varchar,
    name varchar,
    rating integer,
    achievement_type varchar,
    icon varchar,
    amount bigint,
    reward_type varchar,
    reward_amount integer
);
INSERT INTO quest (quest_id, prerequisite_quest_id, name, description, success_text, fail_text, continent, icon, coin_reward, intel_reward, gem_reward, phase_token_reward, reward_henchman_id, start_currency_type, start_currency_amount, start_period, henchman_rank, override_accuracy) VALUES
    (1, 0, 'First Deal', 'Corner the ACME Corp shares.', 'ACME is ours!', 'The deal fell through.', 'Asia', 'icon_quest_1', 500, 0, 10, 0, 0, 'Coin', 100, 60, 1, 1.0),
    (2, 1, 'Show of Force', 'Prove the crew can handle the Evil Leader.', 'The Evil Leader takes notice.', 'Not this time.', 'Asia', 'icon_quest_2', 1000, 20, 10, 0, 0, 'Coin', 200, 5, 1, 0),
    (3, 2, 'Oil Baron', 'Hand over a full stock of Black Gold and show off a Gold Desk.', 'The oil fields are ours.', 'The oil slipped away.', 'Asia', 'icon_quest_3', 5000, 50, 20, 3, 0, 'Intel', 10, 60, 2, 0.5);
INSERT INTO dynamic_quest (dynamic_quest_id, prerequisite_quest_id, name, description, success_text, fail_text, continent, icon, coin_reward, intel_reward, gem_reward, phase_token_reward, reward_henchman_id, start_currency_type, start_currency_amount, start_period, henchman_rank) VALUES
    (1, 1, 'Street Collection', 'Gather intel around town.', 'Collected.', 'Came back empty-handed.', 'Asia', 'icon_dynamic_quest_1', 300, 0, 0, 0, 0, 'Coin', 100, 5, 1),
    (2, 1, 'Night Raid', 'Win a trade and fend off an agent.', 'The raid paid off.', 'The raid failed.', 'Asia', 'icon_dynamic_quest_2', 0, 0, 5, 0, 3, 'Coin', 200, 60, 1),
    (3, 1, 'Training Day', 'Train a henchman and the boss.', 'Everyone is sharper.', 'Training was cut short.', 'Asia', 'icon_dynamic_quest_3', 0, 20, 0, 1, 0, 'Gem', 5, 5, 2);
INSERT INTO quest_task (quest_id, dynamic_quest_id, task_type, reference_value) VALUES
    (1, 0, 'HaveStock', 101),
    (2, 0, 'GetBossTap', 20),
    (2, 0, 'GetEvilLeader', 1),
    (2, 0, 'HaveHenchmanRank1', 2),
    (3, 0, 'GiveResource', 201),
    (3, 0, 'HaveDecoration', 2),
    (0, 1, 'GetIntel', 10),
    (0, 2, 'GetMissionSuccess', 1),
    (0, 2, 'GetAgentDefend', 1),
    (0, 2, 'HaveHenchmanTypeCombat', 1),
    (0, 3, 'UpgradeHenchman', 1),
    (0, 3, 'UpgradeBossTap', 1);
INSERT INTO quest_task_type (quest_type, task_type, description, icon) VALUES
    ('Quest', 'HaveStock', 'Hold the most shares of a stock.', 'icon_task_stock'),
    ('Quest', 'GiveResource', 'Hand over the most shares of a resource.', 'icon_task_resource'),
    ('Quest', 'HaveHenchmanRank1', 'Own rank 1 henchmen.', 'icon_task_henchman'),
    ('Quest', 'HaveHenchmanTypeCombat', 'Own combat henchmen.', 'icon_task_henchman'),
    ('Quest', 'HaveDecoration', 'Place a decoration.', 'icon_task_decoration'),
    ('Quest', 'GetIntel', 'Earn intel.', 'icon_task_intel'),
    ('Quest', 'GetEvilLeader', 'Beat the Evil Leader.', 'icon_task_evil_leader'),
    ('Quest', 'GetAgentDefend', 'Fend off agents.', 'icon_task_agent'),
    ('Quest', 'GetMissionSuccess', 'Win trades.', 'icon_task_trade'),
    ('Quest', 'GetBossTap', 'Tap the boss.', 'icon_task_tap'),
    ('Quest', 'UpgradeHenchman', 'Level up henchmen.', 'icon_task_upgrade'),
    ('Quest', 'UpgradeBossTap', 'Upgrade Boss Tap.', 'icon_task_upgrade');
INSERT INTO quest_slot (slot, quest_slot_type, prerequisite_quest_id) VALUES
    (1, 'Main', 0),
    (2, 'Dynamic', 1),
    (3, 'Dynamic', 2);
INSERT INTO rush_gem_config (max_period, gem_multiplier) VALUES
    (60, 0.5),
    (3600, 0.2);
INSERT INTO achievement (achievement_id, social_achievement_id, name, rating, achievement_type, icon, amount, reward_type, reward_amount) VALUES
    (1, '', 'Tapper I', 1, 'TapCount', 'icon_achievement_tap', 10, 'Gem', 5),
    (2, '', 'Tapper II', 2, 'TapCount', 'icon_achievement_tap', 50, 'Gem', 10),
    (3, '', 'Rich', 1, 'MaxCoin', 'icon_achievement_coin', 2000, 'Gem', 5),
    (4, '', 'Cash Flow', 1, 'CoinPerSecond', 'icon_achievement_coin', 20, 'Gem', 5),
    (5, '', 'Make It Rain', 1, 'MassiveCoinCount', 'icon_achievement_massive_coin', 1, 'Gem', 5),
    (6, '', 'Decorator', 1, 'CollectDecoration', 'icon_achievement_decoration', 1, 'Gem', 5),
    (7, '', 'Trainer', 1, 'HenchmanLevelUpCount', 'icon_achievement_henchman', 1, 'Gem', 5),
    (8, '', 'Leader Beater', 1, 'EvilLeaderSuccessCount', 'icon_achievement_evil_leader', 1, 'Gem', 5),
    (9, '', 'Pen Pal', 1, 'MailCollectCount', 'icon_achievement_mail', 1, 'Gem', 5),
    (10, '', 'Stock Seller', 1, 'HenchmanSellStock', 'icon_achievement_stock', 1, 'Gem', 5),
    (11, '', 'Oil Man', 1, 'HenchmanGetResource', 'icon_achievement_resource', 1, 'Gem', 5),
    (12, '', 'Map Maker', 1, 'HenchmanGetBlueprint', 'icon_achievement_blueprint', 1, 'Gem', 5);

-- news / news_config: a headline for every news type the rules push (StartGame is required by the HUD), rises and falls for owned investments, and the odds of the random headline.
CREATE TABLE news (
    news_id integer primary key autoincrement,
    news_type varchar,
    reference_id integer,
    price_change_factor integer,
    text_en varchar,
    text_zhtw varchar,
    text_zhcn varchar,
    text_french varchar,
    text_russian varchar
);
CREATE TABLE news_config (
    news_config_id integer primary key autoincrement,
    news_type varchar,
    chance float
);
INSERT INTO news (news_type, reference_id, price_change_factor, text_en) VALUES
    ('StartGame', 0, 0, 'Welcome to the underworld, boss [PLAYER_NAME]!'),
    ('EarnNormalHenchman', 0, 0, '[TRADER_NAME] joins [PLAYER_NAME]''s crew.'),
    ('EarnPremiumHenchman', 0, 0, 'A legend, [TRADER_NAME], signs up with [PLAYER_NAME]!'),
    ('UnlockPlayerInvestment', 0, 0, '[INVESTMENT_NAME] opens for trading.'),
    ('UnlockPlayerSkill', 0, 0, '[PLAYER_NAME] learns a new trick.'),
    ('SendOnVacation', 0, 0, '[TRADER_NAME] is sent on an unpaid vacation.'),
    ('InactiveHenchman', 0, 0, '[TRADER_NAME] is bored on the bench.'),
    ('EvilLeaderSuccess', 0, 0, 'The Evil Leader is impressed by [PLAYER_NAME].'),
    ('EvilLeaderFail', 0, 0, 'The Evil Leader laughs at [PLAYER_NAME].'),
    ('BuyDecoration', 0, 0, '[PLAYER_NAME] shows off a new [DECORATION_NAME].'),
    ('NewMaxProfit', 0, 0, 'Record profit for [PLAYER_NAME]!'),
    ('MainQuestComplete', 0, 0, 'Another phase of the master plan is done.'),
    ('NoEffect', 0, 0, 'A quiet day in the city.'),
    ('OwnedPlayerInvestment', 101, 2, 'Rumours lift [INVESTMENT_NAME].'),
    ('OwnedPlayerInvestment', 101, -2, 'Scandal hits [INVESTMENT_NAME].'),
    ('OwnedPlayerInvestment', 201, 2, 'A pipeline bursts: [INVESTMENT_NAME] soars.');
INSERT INTO news_config (news_type, chance) VALUES
    ('NoEffect', 0.3),
    ('OwnedPlayerInvestment', 0.5),
    ('InactiveHenchman', 0.2);

-- store_product / store_product_bundle: coin, gem and phase token packs, Remove Ads (IAP), the gem boosts Power of Holding (CoinHold) and Skill Refresh, and a starter bundle with coins, gems, henchman 4 and decoration 4.
CREATE TABLE store_product (
    store_product_id integer primary key autoincrement,
    "order" integer,
    name varchar,
    product_type varchar,
    duration integer,
    amount float,
    bonus varchar,
    description varchar,
    sku varchar,
    purchase_type varchar,
    purchase_cost float,
    icon varchar,
    bundle_duration integer,
    bundle_value varchar
);
CREATE TABLE store_product_bundle (
    store_product_bundle_id integer primary key autoincrement,
    store_product_id integer,
    currency_type varchar,
    amount bigint,
    henchman_id integer,
    decoration_id integer
);
INSERT INTO store_product (store_product_id, "order", name, product_type, duration, amount, bonus, description, sku, purchase_type, purchase_cost, icon, bundle_duration, bundle_value) VALUES
    (1, 1, 'Pile of Coins', 'Coin', 0, 10000, '', 'A pile of coins.', 'zalnolor.coin.small', 'IAP', 0.99, 'icon_store_coin', 0, ''),
    (2, 2, 'Pouch of Gems', 'Gem', 0, 100, '', 'A pouch of gems.', 'zalnolor.gem.small', 'IAP', 1.99, 'icon_store_gem', 0, ''),
    (3, 3, 'Phase Tokens', 'PhaseToken', 0, 5, '', 'Tokens for the event hire.', 'zalnolor.token.small', 'IAP', 2.99, 'icon_store_token', 0, ''),
    (4, 4, 'Remove Ads', 'RemoveAds', 0, 0, '', 'No more ads.', 'zalnolor.removeads', 'IAP', 2.99, 'icon_store_remove_ads', 0, ''),
    (5, 5, 'Power of Holding', 'CoinHold', 10, 10, '', 'Hold your finger down to earn coins.', '', 'Gem', 20, 'icon_store_coin_hold', 0, ''),
    (6, 6, 'Skill Refresh', 'RefreshSkill', 0, 0, '', 'Every boss skill is ready again.', '', 'Gem', 10, 'icon_store_refresh_skill', 0, ''),
    (7, 7, 'Starter Pack', 'Bundle', 0, 0, '', 'Coins, gems, a henchman and a money tree.', 'zalnolor.bundle.starter', 'IAP', 4.99, 'icon_store_bundle', 3600, '500%');
INSERT INTO store_product_bundle (store_product_id, currency_type, amount, henchman_id, decoration_id) VALUES
    (7, 'Coin', 5000, 0, 0),
    (7, 'Gem', 50, 0, 0),
    (7, 'Henchman', 1, 4, 0),
    (7, 'Decoration', 1, 0, 4);

-- ui_text / other_text / npc_text / henchman_text / agent_text / tutorial_text / schedule_notification: the texts the views and results read by a literal key (a missing key only reads as empty), every tutorial step's dialog, the skill, investment, decoration and achievement names that are shown, the quests' names, descriptions and results, the trade and fight bubbles.
CREATE TABLE ui_text (
    ui_text_id integer primary key autoincrement,
    ui_text_name varchar,
    text_en varchar,
    text_zhtw varchar,
    text_zhcn varchar,
    text_french varchar,
    text_russian varchar
);
CREATE TABLE other_text (
    other_text_id integer primary key autoincrement,
    other_text_type varchar,
    reference_id integer,
    text_en varchar,
    text_zhtw varchar,
    text_zhcn varchar,
    text_french varchar,
    text_russian varchar
);
CREATE TABLE npc_text (
    npc_text_id integer primary key autoincrement,
    npc_text_type varchar,
    character_type varchar,
    text_en varchar,
    text_zhtw varchar,
    text_zhcn varchar,
    text_french varchar,
    text_russian varchar
);
CREATE TABLE henchman_text (
    henchman_text_id integer primary key autoincrement,
    henchman_id integer,
    henchman_text_type varchar,
    text_en varchar,
    text_zhtw varchar,
    text_zhcn varchar,
    text_french varchar,
    text_russian varchar
);
CREATE TABLE agent_text (
    agent_text_id integer primary key autoincrement,
    agent_id integer,
    agent_text_type varchar,
    text_en varchar,
    text_zhtw varchar,
    text_zhcn varchar,
    text_french varchar,
    text_russian varchar
);
CREATE TABLE tutorial_text (
    tutorial_text_id integer primary key autoincrement,
    tutorial_name varchar,
    text_en varchar,
    text_zhtw varchar,
    text_zhcn varchar,
    text_french varchar,
    text_russian varchar
);
CREATE TABLE schedule_notification (
    schedule_notification_id integer primary key autoincrement,
    text_en varchar,
    text_zhtw varchar,
    text_zhcn varchar
);
INSERT INTO ui_text (ui_text_name, text_en) VALUES
    ('AlertPanelText1', 'The purchase failed. Please try again.'),
    ('AutoEarnCoinText', 'Auto coins: {0}/s ({1}s)' || char(10)),
    ('BuyMaxText', 'Buy Max'),
    ('BuyText', 'Buy'),
    ('DownloadText', 'Download'),
    ('GetFreeFBGemText', 'Log in with Facebook[SPACE]for 60 free gems!'),
    ('HUDText1', 'Earn'),
    ('HUDText2', 'Time left:'),
    ('MajorTradeText', 'Major trade +{0}% ({1}s)' || char(10)),
    ('NoAdsAvailableText', 'No video is available right now.'),
    ('QuitGamePanelText', 'Leave already? Your henchmen keep working while you are away.'),
    ('RejectText', 'Reject'),
    ('SaveVersionNotMatchText', 'This save comes from a newer version of the game. Download the update?'),
    ('UnlockText', 'Unlock'),
    ('WakeUpText', 'Wake up!'),
    ('WhatsNewPanelVersionText', 'What''s new in {0}');
INSERT INTO other_text (other_text_type, reference_id, text_en) VALUES
    ('PlayerSkillName', 101, 'Boss Tap'),
    ('PlayerSkillName', 102, 'Vault'),
    ('PlayerSkillName', 103, 'Informants'),
    ('PlayerSkillName', 104, 'Gem Sense'),
    ('PlayerSkillName', 201, 'Massive Coin'),
    ('PlayerSkillName', 202, 'Pep Talk'),
    ('PlayerSkillName', 203, 'Sharp Eyes'),
    ('PlayerSkillName', 301, 'Stock Licence'),
    ('PlayerSkillName', 302, 'Resource Licence'),
    ('PlayerInvestmentName', 101, 'ACME Corp'),
    ('PlayerInvestmentName', 102, 'Evil Bank'),
    ('PlayerInvestmentName', 201, 'Black Gold'),
    ('DecorationName', 1, 'Old Desk'),
    ('DecorationName', 2, 'Gold Desk'),
    ('DecorationName', 3, 'Fern'),
    ('DecorationName', 4, 'Money Tree'),
    ('DecorationName', 5, 'Blank Frame'),
    ('DecorationName', 6, 'Secret Map'),
    ('DecorationName', 7, 'Event Orchid'),
    ('DecorationDescription', 2, 'A desk fit for a tycoon.'),
    ('DecorationDescription', 4, 'Grows a gem now and then.'),
    ('DecorationDescription', 6, 'Pieced together from blueprints.'),
    ('DecorationDescription', 7, 'Only found in the event.'),
    ('EventName', 1, 'Phase Festival'),
    ('DecorationSalesmanDialog', 2, 'Solid gold, boss. Well, gold paint.'),
    ('DecorationSalesmanDialog', 4, 'Water it and watch the gems grow.'),
    ('AchievementName', 1, 'Tapper I'),
    ('AchievementName', 2, 'Tapper II'),
    ('AchievementName', 3, 'Rich'),
    ('AchievementName', 4, 'Cash Flow'),
    ('AchievementName', 5, 'Make It Rain'),
    ('AchievementName', 6, 'Decorator'),
    ('AchievementName', 7, 'Trainer'),
    ('AchievementName', 8, 'Leader Beater'),
    ('AchievementName', 9, 'Pen Pal'),
    ('AchievementName', 10, 'Stock Seller'),
    ('AchievementName', 11, 'Oil Man'),
    ('AchievementName', 12, 'Map Maker'),
    ('QuestName', 1, 'First Deal'),
    ('QuestName', 2, 'Show of Force'),
    ('QuestName', 3, 'Oil Baron'),
    ('QuestDescription', 1, 'Corner the ACME Corp shares.'),
    ('QuestDescription', 2, 'Prove the crew can handle the Evil Leader.'),
    ('QuestDescription', 3, 'Hand over a full stock of Black Gold and show off a Gold Desk.'),
    ('QuestSuccessText', 1, 'ACME is ours!'),
    ('QuestSuccessText', 2, 'The Evil Leader takes notice.'),
    ('QuestSuccessText', 3, 'The oil fields are ours.'),
    ('QuestFailText', 1, 'The deal fell through.'),
    ('QuestFailText', 2, 'Not this time.'),
    ('QuestFailText', 3, 'The oil slipped away.'),
    ('DynamicQuestName', 1, 'Street Collection'),
    ('DynamicQuestName', 2, 'Night Raid'),
    ('DynamicQuestName', 3, 'Training Day'),
    ('DynamicQuestDescription', 1, 'Gather intel around town.'),
    ('DynamicQuestDescription', 2, 'Win a trade and fend off an agent.'),
    ('DynamicQuestDescription', 3, 'Train a henchman and the boss.'),
    ('DynamicQuestSuccessText', 1, 'Collected.'),
    ('DynamicQuestSuccessText', 2, 'The raid paid off.'),
    ('DynamicQuestSuccessText', 3, 'Everyone is sharper.'),
    ('DynamicQuestFailText', 1, 'Came back empty-handed.'),
    ('DynamicQuestFailText', 2, 'The raid failed.'),
    ('DynamicQuestFailText', 3, 'Training was cut short.');
INSERT INTO npc_text (npc_text_type, character_type, text_en) VALUES
    ('StartMissionAccept', 'Player', 'Deal!'),
    ('StartMissionReject', 'Player', 'Not today.'),
    ('FinishMissionProfit', 'Player', 'Nice profit!'),
    ('FinishMissionLoss', 'Player', 'We lost money on that one.'),
    ('FinishMissionRecover', 'Player', 'Fine, I will buy my way out.'),
    ('EvilLeaderSuccess', 'EvilLeader', 'Not bad, for a beginner.'),
    ('EvilLeaderFail', 'EvilLeader', 'Pathetic!');
INSERT INTO henchman_text (henchman_id, henchman_text_type, text_en) VALUES
    (1, 'FightBubble', 'You picked the wrong office!'),
    (1, 'QuestStartBubble', 'Off to make some money!'),
    (1, 'FrenzyEndBubble', 'Phew, what a rush!'),
    (2, 'FightBubble', 'I know where you live.'),
    (2, 'QuestStartBubble', 'I''ll be back with news.'),
    (2, 'FrenzyEndBubble', 'That was a lot of intel.'),
    (3, 'FightBubble', 'Let''s dance.'),
    (3, 'QuestStartBubble', 'Leave it to me.'),
    (3, 'FrenzyEndBubble', 'Time for a break.'),
    (4, 'FightBubble', 'Nothing personal.'),
    (4, 'QuestStartBubble', 'Smooth as silk.'),
    (4, 'FrenzyEndBubble', 'Cha-ching!'),
    (5, 'FightBubble', 'I saw this coming.'),
    (5, 'QuestStartBubble', 'Everything is planned.'),
    (5, 'FrenzyEndBubble', 'As calculated.'),
    (6, 'FightBubble', 'Finally, some action!'),
    (6, 'QuestStartBubble', 'Nobody stops Frankie.'),
    (6, 'FrenzyEndBubble', 'More!'),
    (7, 'FightBubble', 'Step outside.'),
    (7, 'QuestStartBubble', 'Back before dinner.'),
    (7, 'FrenzyEndBubble', 'Counting done.');
INSERT INTO agent_text (agent_id, agent_text_type, text_en) VALUES
    (1, 'FightBubble', 'Freeze! Agency business.'),
    (1, 'HenchmanWinBubble', 'I will be back...'),
    (1, 'AgentWinBubble', 'Too easy.'),
    (2, 'FightBubble', 'Your crew is under arrest.'),
    (2, 'HenchmanWinBubble', 'This is not over.'),
    (2, 'AgentWinBubble', 'Case closed.');
INSERT INTO tutorial_text (tutorial_name, text_en) VALUES
    ('AskForNameDialog', 'Welcome, new boss! Before we start, tell me your name.'),
    ('IntroDialog1', 'I am [PLAYER_NAME], and one day this whole city will be mine!'),
    ('IntroDialog2', 'But first I need money. Lots of money.'),
    ('IntroDialog3', 'Tap the boss to earn coins. Every coin counts, [PLAYER_NAME].'),
    ('IntroDialog4', 'Good! Now let''s find you a proper office.'),
    ('SwitchBaseDialog1', 'This garage is no place for a future tycoon.'),
    ('SwitchBaseDialog2', 'Pack up, we are moving to the new base!'),
    ('NewBaseDialog1', 'Welcome to your new base, [PLAYER_NAME]. Here is some cash to start with.'),
    ('NewBaseDialog2', 'Keep tapping and the coins keep coming.'),
    ('EvilLeaderDialog', 'The Evil Leader is here! Earn the coins he asks for before time runs out.'),
    ('EvilLeaderHint', 'Tap fast! The bar shows how close you are.'),
    ('HenchmanMenuDialog', 'One boss cannot do everything. Time to hire some help.'),
    ('HenchmanMenuButton', 'Open the henchman menu.'),
    ('HireHenchmanButton', 'Tap Hire to look for a henchman.'),
    ('GachaCoinButton', 'Pay with coins to hire your first henchman.'),
    ('CloseHenchmanCollectionPanel', 'Great hire! Close the panel to get back to work.'),
    ('AgentDialog', 'An agent is snooping around! Your henchman will deal with him.'),
    ('PostAgentDialog1', 'That agent will not bother us again.'),
    ('PostAgentDialog2', 'Agents come while we are busy with big plans. Keep your henchmen ready.'),
    ('PostAgentDialog3', 'Now, let''s talk about the master plan.'),
    ('QuestButton', 'Open the quest board.'),
    ('QuestTaskButton', 'See what this quest needs.'),
    ('QuestTaskDialog', 'We need a full stock of ACME Corp shares before we start.'),
    ('PlayerInvestmentMenuButton', 'Open the investment menu.'),
    ('BuyPlayerInvestmentButton', 'Choose ACME Corp.'),
    ('PlayerInvestmentBuyMaxButton', 'Buy as many shares as you can.'),
    ('CloseBuyPlayerInvestmentPanel', 'Done. Close the investment panel.'),
    ('StartQuestDialog', 'Everything is ready. Let''s start the quest!'),
    ('QuestButton2', 'Open the quest board again.'),
    ('StartQuestButton', 'Send your henchman on the quest.'),
    ('QuestReturnDialog', 'Your henchman is back from the quest.'),
    ('QuestButton3', 'Open the quest board to see how it went.'),
    ('ConfirmQuestButton', 'Collect your reward.'),
    ('FinishDialog', 'You are on your way to rule the city, [PLAYER_NAME]!'),
    ('MassiveCoinButton', 'Use Massive Coin for a big pile of cash.'),
    ('NinethHenchmanDialog', 'Your office is full. Let''s rearrange the crew.'),
    ('HenchmanDetailButton', 'Open a henchman''s details.'),
    ('SwitchHenchmanButton', 'Swap henchmen between the desks and the bench.'),
    ('PostIntroBubble', 'Hmm, interesting...');

-- every text table: the other languages repeat the English text.
UPDATE news SET text_zhtw = text_en, text_zhcn = text_en, text_french = text_en, text_russian = text_en;
UPDATE ui_text SET text_zhtw = text_en, text_zhcn = text_en, text_french = text_en, text_russian = text_en;
UPDATE other_text SET text_zhtw = text_en, text_zhcn = text_en, text_french = text_en, text_russian = text_en;
UPDATE npc_text SET text_zhtw = text_en, text_zhcn = text_en, text_french = text_en, text_russian = text_en;
UPDATE henchman_text SET text_zhtw = text_en, text_zhcn = text_en, text_french = text_en, text_russian = text_en;
UPDATE agent_text SET text_zhtw = text_en, text_zhcn = text_en, text_french = text_en, text_russian = text_en;
UPDATE tutorial_text SET text_zhtw = text_en, text_zhcn = text_en, text_french = text_en, text_russian = text_en;
